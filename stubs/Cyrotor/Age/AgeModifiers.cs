// Framework replacement: the GUI toolkit's modifiers (global namespace), which animate a property
// of their element from a start value to an end value over a duration: alpha, position, scale,
// sector angles, and the colour switch that tints an element. A started modifier advances with the
// engine's frames (Update) and keeps its end value once done; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of the modifiers: the animation's progress, from 0 (start values) to 1 (end values).
/// </summary>
public abstract class AgeModifier : AgeComponent
{
    private bool started;

    private bool reverse;

    private float elapsed;

    public float Duration { get; set; }

    public bool IsStarted()
    {
        return this.started;
    }

    public void StartAnimation()
    {
        this.Begin(false);
    }

    /// <summary>
    /// Plays the animation from the end values back to the start values.
    /// </summary>
    public void StartAnimationReverse()
    {
        this.Begin(true);
    }

    /// <summary>
    /// Stops the animation at its start values.
    /// </summary>
    public void Reset()
    {
        this.started = false;
        this.Apply(0f);
    }

    /// <summary>
    /// Stops the animation at its end values.
    /// </summary>
    public void ResetToEnd()
    {
        this.started = false;
        this.Apply(1f);
    }

    /// <summary>
    /// Sets the animated property at this progress between the start and end values.
    /// </summary>
    protected abstract void Apply(float progress);

    protected static float Lerp(float start, float end, float progress)
    {
        return start + ((end - start) * progress);
    }

    private void Begin(bool reverse)
    {
        this.started = true;
        this.reverse = reverse;
        this.elapsed = 0f;
        this.Step();
    }

    private void Update()
    {
        if (this.started)
        {
            this.elapsed += Time.deltaTime;
            this.Step();
        }
    }

    private void Step()
    {
        float progress = this.Duration > 0f ? Mathf.Clamp01(this.elapsed / this.Duration) : 1f;
        this.Apply(this.reverse ? 1f - progress : progress);
    }
}

/// <summary>
/// Animates the element's alpha.
/// </summary>
public class AgeModifierAlpha : AgeModifier
{
    public float StartAlpha { get; set; }

    public float EndAlpha { get; set; } = 1f;

    protected override void Apply(float progress)
    {
        this.AgeTransform.Alpha = AgeModifier.Lerp(this.StartAlpha, this.EndAlpha, progress);
    }
}

/// <summary>
/// Moves the element.
/// </summary>
public class AgeModifierPosition : AgeModifier
{
    public float StartX { get; set; }

    public float StartY { get; set; }

    public float EndX { get; set; }

    public float EndY { get; set; }

    protected override void Apply(float progress)
    {
        this.AgeTransform.X = AgeModifier.Lerp(this.StartX, this.EndX, progress);
        this.AgeTransform.Y = AgeModifier.Lerp(this.StartY, this.EndY, progress);
    }
}

/// <summary>
/// Scales the element.
/// </summary>
public class AgeModifierScale : AgeModifier
{
    public float StartScale { get; set; } = 1f;

    public float EndScale { get; set; } = 1f;

    protected override void Apply(float progress)
    {
        this.AgeTransform.Scale = AgeModifier.Lerp(this.StartScale, this.EndScale, progress);
    }
}

/// <summary>
/// Turns the angles of the element's sector.
/// </summary>
public class AgeModifierSector : AgeModifier
{
    public float StartMinAngle { get; set; }

    public float EndMinAngle { get; set; }

    public float StartMaxAngle { get; set; }

    public float EndMaxAngle { get; set; }

    protected override void Apply(float progress)
    {
        AgePrimitiveSector sector = this.GetComponent<AgePrimitiveSector>();
        if (sector != null)
        {
            sector.MinAngle = AgeModifier.Lerp(this.StartMinAngle, this.EndMinAngle, progress);
            sector.MaxAngle = AgeModifier.Lerp(this.StartMaxAngle, this.EndMaxAngle, progress);
        }
    }
}

/// <summary>
/// Switches the tint of the element's primitive from its normal colour to its hover colour once
/// started.
/// </summary>
public class AgeModifierColorSwitch : AgeModifier
{
    public Color NormalColor { get; set; } = Color.white;

    public Color HoverColor { get; set; } = Color.white;

    /// <summary>
    /// Gives both colours the red, green and blue of this colour, keeping their alpha.
    /// </summary>
    public void OverrideRGB(Color color)
    {
        this.NormalColor = new Color(color.r, color.g, color.b, this.NormalColor.a);
        this.HoverColor = new Color(color.r, color.g, color.b, this.HoverColor.a);
        this.Apply(this.IsStarted() ? 1f : 0f);
    }

    protected override void Apply(float progress)
    {
        AgePrimitive primitive = this.GetComponent<AgePrimitive>();
        if (primitive != null)
        {
            primitive.TintColor = progress > 0f ? this.HoverColor : this.NormalColor;
        }
    }
}
