// Framework replacement: the GUI toolkit's tooltip (global namespace), which a GUI element may
// carry: its content, its class (the kind of tooltip that shows it), its data and the element it
// is anchored to. It keeps them; nothing is shown.
using UnityEngine;

/// <summary>
/// Where a tooltip is placed against its anchor.
/// </summary>
public enum AgeTooltipAnchorMode
{
    MiddleLeft,
    BOTTOM_CENTER,
    DOCK_BOTTOM_HORIZONTAL_RIGHT,
    DOCK_LEFT_VERTICAL_CENTER,
}

/// <summary>
/// The tooltip of a GUI element, on the element's game object.
/// </summary>
public class AgeTooltip : MonoBehaviour
{
    public string Content { get; set; }

    public string Class { get; set; }

    public object ClientData { get; set; }

    public AgeTransform Anchor { get; set; }

    /// <summary>
    /// Takes the content, class and data of another tooltip.
    /// </summary>
    public void Copy(AgeTooltip other)
    {
        this.Content = other.Content;
        this.Class = other.Class;
        this.ClientData = other.ClientData;
    }
}
