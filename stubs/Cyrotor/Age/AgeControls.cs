// Framework replacement: the GUI toolkit's controls (global namespace): buttons, toggles, scroll
// views, hover areas and text fields. They keep their state; a button or toggle that is activated
// (a button double-clicked, a hover area entered or left by the pointer) sends its message to its
// target object, as the engine's SendMessage does, and so does a focused text field for the keys
// typed; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of the controls.
/// </summary>
public abstract class AgeControl : AgeComponent
{
    /// <summary>
    /// Gets whether the control takes input: enabled and visible.
    /// </summary>
    protected bool IsActive
    {
        get
        {
            return this.AgeTransform.Enable && this.AgeTransform.Visible;
        }
    }

    /// <summary>
    /// Sends the method to the target with this control's game object, when both are given.
    /// </summary>
    protected void Send(GameObject target, string method)
    {
        if (target != null && !string.IsNullOrEmpty(method))
        {
            target.SendMessage(method, this.gameObject);
        }
    }

    /// <summary>
    /// Makes a part of this control (a viewport, a bar, a label) on a child game object.
    /// </summary>
    protected T CreatePart<T>(string name) where T : Component
    {
        GameObject part = new GameObject(name);
        part.transform.parent = this.transform;
        return part.AddComponent<T>();
    }
}

/// <summary>
/// A button: activating it sends OnActivateMethod to OnActivateObject.
/// </summary>
public class AgeControlButton : AgeControl
{
    public GameObject OnActivateObject { get; set; }

    public string OnActivateMethod { get; set; }

    public string OnActivateData { get; set; }

    public object OnActivateDataObject { get; set; }

    public GameObject OnDoubleClickObject { get; set; }

    public string OnDoubleClickMethod { get; set; }

    /// <summary>
    /// Clicks the button; a disabled or hidden button does nothing.
    /// </summary>
    public void Activate()
    {
        if (this.IsActive)
        {
            this.Send(this.OnActivateObject, this.OnActivateMethod);
        }
    }

    /// <summary>
    /// Double-clicks the button: its first click activates it, the second sends
    /// OnDoubleClickMethod to OnDoubleClickObject; a disabled or hidden button does nothing.
    /// </summary>
    public void DoubleClick()
    {
        this.Activate();
        if (this.IsActive)
        {
            this.Send(this.OnDoubleClickObject, this.OnDoubleClickMethod);
        }
    }
}

/// <summary>
/// A toggle: switching it flips its state and sends OnSwitchMethod to OnSwitchObject.
/// </summary>
public class AgeControlToggle : AgeControl
{
    public bool State { get; set; }

    public GameObject OnSwitchObject { get; set; }

    public string OnSwitchMethod { get; set; }

    public string OnSwitchData { get; set; }

    /// <summary>
    /// Clicks the toggle; a disabled or hidden toggle does nothing.
    /// </summary>
    public void Switch()
    {
        if (this.IsActive)
        {
            this.State = !this.State;
            this.Send(this.OnSwitchObject, this.OnSwitchMethod);
        }
    }
}

/// <summary>
/// A scroll view: its content shows through its viewport.
/// </summary>
public class AgeControlScrollView : AgeControl
{
    private AgeTransform viewport;

    private AgeControlScrollBar verticalScrollBar;

    public AgeTransform Viewport
    {
        get
        {
            return this.viewport ?? (this.viewport = this.CreatePart<AgeTransform>("Viewport"));
        }
    }

    public AgeControlScrollBar VerticalScrollBar
    {
        get
        {
            return this.verticalScrollBar ?? (this.verticalScrollBar = this.CreatePart<AgeControlScrollBar>("VerticalScrollBar"));
        }
    }

    /// <summary>
    /// Gets how far down the content is scrolled, from 0 (top) to 1 (bottom).
    /// </summary>
    public float VerticalScrollRatio { get; private set; }

    public void ResetUp()
    {
        this.VerticalScrollRatio = 0f;
    }

    public void ResetDown()
    {
        this.VerticalScrollRatio = 1f;
    }
}

/// <summary>
/// The bar of a scroll view.
/// </summary>
public class AgeControlScrollBar : AgeControl
{
}

/// <summary>
/// An area that knows whether the mouse is over it (the pointer's element or one of its parents:
/// see AgeManager.OverrolledTransform). Each change sends OnHoverMethod to OnHoverObject, then
/// OnMouseEnterMethod or OnMouseLeaveMethod to their objects; a disabled or hidden area is not
/// entered.
/// </summary>
public class AgeControlHoverArea : AgeControl
{
    private bool hovered;

    public bool Hovered
    {
        get
        {
            return this.hovered;
        }

        set
        {
            if (value == this.hovered || (value && !this.IsActive))
            {
                return;
            }

            this.hovered = value;
            this.Send(this.OnHoverObject, this.OnHoverMethod);
            if (value)
            {
                this.Send(this.OnMouseEnterObject, this.OnMouseEnterMethod);
            }
            else
            {
                this.Send(this.OnMouseLeaveObject, this.OnMouseLeaveMethod);
            }
        }
    }

    public GameObject OnHoverObject { get; set; }

    public string OnHoverMethod { get; set; }

    public GameObject OnMouseEnterObject { get; set; }

    public string OnMouseEnterMethod { get; set; }

    public GameObject OnMouseLeaveObject { get; set; }

    public string OnMouseLeaveMethod { get; set; }
}

/// <summary>
/// A text input: its text is held by its label. While it has the focus (and is enabled and
/// visible), a frame in which keys are pressed (Input) adds the characters typed to the text
/// (Backspace removes the last one), then sends OnKeyDownMethod to OnKeyDownObject,
/// and Enter sends OnValidateMethod to OnValidateObject too; when the focus leaves it, it sends
/// OnFocusLostMethod to OnFocusLostObject.
/// </summary>
public class AgeControlTextField : AgeControl
{
    private static readonly KeyCode[] Keys = (KeyCode[])System.Enum.GetValues(typeof(KeyCode));

    private AgePrimitiveLabel agePrimitiveLabel;

    private bool focused;

    public AgePrimitiveLabel AgePrimitiveLabel
    {
        get
        {
            return this.agePrimitiveLabel ?? (this.agePrimitiveLabel = this.CreatePart<AgePrimitiveLabel>("Text"));
        }
    }

    public GameObject OnValidateObject { get; set; }

    public string OnValidateMethod { get; set; }

    public GameObject OnKeyDownObject { get; set; }

    public string OnKeyDownMethod { get; set; }

    public GameObject OnFocusLostObject { get; set; }

    public string OnFocusLostMethod { get; set; }

    public void ReplaceInputText(string text)
    {
        this.AgePrimitiveLabel.Text = text;
    }

    private void Update()
    {
        bool hadFocus = this.focused;
        this.focused = AgeManager.Instance.FocusedControl == this;
        if (hadFocus && !this.focused)
        {
            this.Send(this.OnFocusLostObject, this.OnFocusLostMethod);
        }

        if (!this.focused || !this.IsActive || !System.Array.Exists(AgeControlTextField.Keys, Input.GetKeyDown))
        {
            return;
        }

        foreach (char character in Input.inputString)
        {
            string text = this.AgePrimitiveLabel.Text;
            this.AgePrimitiveLabel.Text = (character != '\b') ? text + character : text.Substring(0, System.Math.Max(0, text.Length - 1));
        }

        this.Send(this.OnKeyDownObject, this.OnKeyDownMethod);
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            this.Send(this.OnValidateObject, this.OnValidateMethod);
        }
    }
}
