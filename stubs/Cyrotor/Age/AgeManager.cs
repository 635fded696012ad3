// Framework replacement: the GUI toolkit's manager and utilities (global namespace): the mouse
// cursor, the focused control, the element under the mouse (whose hover areas, and its parents',
// are hovered), the dynamic textures (blank placeholders: the art is missing), and the helpers
// for colour keys, roman numbers, truncated texts and the high-definition scale. Nothing is
// drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

/// <summary>
/// The GUI's state: cursor, focus, and the dynamic textures in use.
/// </summary>
public class AgeManager
{
    private static readonly AgeManager instance = new AgeManager();

    private readonly Dictionary<string, Texture2D> dynamicTextures = new Dictionary<string, Texture2D>();

    private readonly HashSet<string> permanentTextures = new HashSet<string>();

    private AgeTransform overrolledTransform;

    public static AgeManager Instance
    {
        get
        {
            return AgeManager.instance;
        }
    }

    public Vector2 Cursor { get; set; }

    public AgeControl FocusedControl { get; set; }

    /// <summary>
    /// Gets or sets the element under the mouse: the pointer leaves the hover areas of the
    /// previous element and of its parents, and enters those of the new one and of its parents.
    /// </summary>
    public AgeTransform OverrolledTransform
    {
        get
        {
            return this.overrolledTransform;
        }

        set
        {
            List<AgeControlHoverArea> left = AgeManager.GetHoverAreas(this.overrolledTransform);
            List<AgeControlHoverArea> entered = AgeManager.GetHoverAreas(value);
            this.overrolledTransform = value;
            foreach (AgeControlHoverArea hoverArea in left.Except(entered))
            {
                hoverArea.Hovered = false;
            }

            foreach (AgeControlHoverArea hoverArea in entered)
            {
                hoverArea.Hovered = true;
            }
        }
    }

    /// <summary>
    /// Gives the texture at this path, loading it (as a blank placeholder named by its path) the
    /// first time; a permanent texture stays loaded when it is released.
    /// </summary>
    public Texture2D FindDynamicTexture(string path, bool permanent)
    {
        Texture2D texture;
        if (!this.dynamicTextures.TryGetValue(path, out texture))
        {
            texture = new Texture2D { name = path };
            this.dynamicTextures.Add(path, texture);
        }

        if (permanent)
        {
            this.permanentTextures.Add(path);
        }

        return texture;
    }

    public void ReleaseDynamicTexture(string path)
    {
        if (path != null && !this.permanentTextures.Contains(path))
        {
            this.dynamicTextures.Remove(path);
        }
    }

    /// <summary>
    /// Gives the hover areas of the element and of its parents.
    /// </summary>
    private static List<AgeControlHoverArea> GetHoverAreas(AgeTransform element)
    {
        List<AgeControlHoverArea> hoverAreas = new List<AgeControlHoverArea>();
        for (Transform transform = (element == null) ? null : element.transform; transform != null; transform = transform.parent)
        {
            hoverAreas.AddRange(transform.gameObject.GetComponents<AgeControlHoverArea>());
        }

        return hoverAreas;
    }
}

/// <summary>
/// Helpers of the GUI's texts and scale.
/// </summary>
public static class AgeUtils
{
    private static readonly int[] RomanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };

    private static readonly string[] RomanDigits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

    /// <summary>
    /// Gets or sets whether the GUI is shown in high definition, its sizes scaled by
    /// HighDefinitionFactor.
    /// </summary>
    public static bool HighDefinition { get; set; }

    public static float HighDefinitionFactor
    {
        get
        {
            return 2f;
        }
    }

    /// <summary>
    /// Gives the key that tints the text after it in this colour, e.g. "#FF8000#".
    /// </summary>
    public static void ColorToHexaKey(Color color, out string key)
    {
        key = string.Format("#{0:X2}{1:X2}{2:X2}#", AgeUtils.ToByte(color.r), AgeUtils.ToByte(color.g), AgeUtils.ToByte(color.b));
    }

    public static string ToRoman(int number)
    {
        StringBuilder roman = new StringBuilder();
        for (int index = 0; index < AgeUtils.RomanValues.Length; index++)
        {
            for (; number >= AgeUtils.RomanValues[index]; number -= AgeUtils.RomanValues[index])
            {
                roman.Append(AgeUtils.RomanDigits[index]);
            }
        }

        return roman.ToString();
    }

    /// <summary>
    /// Cuts the text so that it fits the label's width with three truncation characters after it;
    /// a text that fits, or a label with no width, keeps the whole text.
    /// </summary>
    public static void TruncateString(string text, AgePrimitiveLabel label, out string result, char truncationCharacter)
    {
        result = text;
        float width = label.AgeTransform.Width;
        if (string.IsNullOrEmpty(text) || width <= 0f || label.Font.ComputeTextWidth(text, label.ForceCaps) <= width)
        {
            return;
        }

        string marker = new string(truncationCharacter, 3);
        int length = text.Length;
        while (length > 0 && label.Font.ComputeTextWidth(text.Substring(0, length) + marker, label.ForceCaps) > width)
        {
            length--;
        }

        result = text.Substring(0, length) + marker;
    }

    private static int ToByte(float value)
    {
        return (int)Math.Round(Mathf.Clamp01(value) * 255f);
    }
}
