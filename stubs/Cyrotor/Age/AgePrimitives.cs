// Framework replacement: the GUI toolkit's primitives (global namespace), what a GUI element
// shows: labels, images, sectors and arcs, and the font that measures a label's text. They keep
// their text, image, colour and angles; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Base of the primitives: each has a tint.
/// </summary>
public abstract class AgePrimitive : AgeComponent
{
    public Color TintColor { get; set; } = Color.white;
}

/// <summary>
/// A text. Its text is kept as given ("%Key" texts are localized when shown); it starts empty.
/// </summary>
public class AgePrimitiveLabel : AgePrimitive
{
    public string Text { get; set; } = string.Empty;

    public AgeFont Font { get; set; } = new AgeFont();

    public bool AutoTruncate { get; set; }

    public bool ForceCaps { get; set; }

    /// <summary>
    /// Gets the lines of the shown (localized) text; nothing wraps, so they are those of the text.
    /// </summary>
    public List<string> TextLines
    {
        get
        {
            return (AgeLocalizer.Instance.LocalizeString(this.Text) ?? string.Empty).Split('\n').ToList();
        }
    }

    public void ForceText(string text)
    {
        this.Text = text;
    }
}

/// <summary>
/// An image.
/// </summary>
public class AgePrimitiveImage : AgePrimitive
{
    public Texture2D Image { get; set; }

    public bool FlipVertical { get; set; }
}

/// <summary>
/// A ring sector between two angles (degrees) and two radii (fractions of the element's size).
/// </summary>
public class AgePrimitiveSector : AgePrimitive
{
    public Texture2D Image { get; set; }

    public float MinAngle { get; set; }

    public float MaxAngle { get; set; }

    public float MinRadius { get; set; }

    public float MaxRadius { get; set; }
}

/// <summary>
/// An arc.
/// </summary>
public class AgePrimitiveArc : AgePrimitive
{
}

/// <summary>
/// The font of a label. The art is missing, so this is a placeholder whose glyphs all have the
/// same advance: case and truncation don't change a text's width.
/// </summary>
public class AgeFont
{
    public int LineHeight { get; set; } = 16;

    public float GlyphAdvance { get; set; } = 8f;

    /// <summary>
    /// Gives the width of the text's widest line.
    /// </summary>
    public float ComputeTextWidth(string text, bool forceCaps, bool autoTruncate = false)
    {
        return string.IsNullOrEmpty(text) ? 0f : text.Split('\n').Max(line => line.Length) * this.GlyphAdvance;
    }
}
