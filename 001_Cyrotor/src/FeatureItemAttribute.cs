/*
 * Fills one attribute row of a tooltip. The title, description tooltip and icon come from the GUI
 * entry named by the attribute. The value is read from an attribute provider and can be shown as
 * value/max. The value's tint is chosen from the sign of the attribute's delta.
 */
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class FeatureItemAttribute : MonoBehaviour
{
    #region Public fields
    public AgeTransform AgeTransform;
    public AgePrimitiveImage Icon;
    public AgePrimitiveLabel Title;
    public AgePrimitiveLabel Value;
    public AgePrimitiveLabel Delta;
    #endregion

    /// <summary>
    /// The Value tint set here can be replaced by the next SetContent, because RefreshDelta
    /// recolours Value when it finds an extended entry.
    /// </summary>
    public void SetColor(Color itemColor)
    {
        this.Icon.TintColor = itemColor;
        this.Title.TintColor = itemColor;
        this.Value.TintColor = itemColor;
    }

    public void SetContent(string identifier, string maxIdentifier, IGuiPanelHelper helper, IAttributeFeatureProvider target)
    {
        GuiElement element;
        if (helper.TryGetGuiElement(identifier, out element))
        {
            this.Title.Text = element.Title;
            this.AgeTransform.AgeTooltip.Content = element.Description;

            Texture2D texture2D;
            if (helper.TryGetTextureFromIcon(element, GuiPanel.IconSize.Small, out texture2D))
            {
                this.Icon.Image = texture2D;
            }

            var extendedGuiElement = element as ExtendedGuiElement;
            if (extendedGuiElement != null)
            {
                // An extended entry's own colour overrides any title tint given through SetColor.
                this.Title.TintColor = (Color)extendedGuiElement.Color;
            }
        }
        else
        {
            Title.Text = identifier;
            this.Value.Text = string.Empty;
        }

        var ratio = target.GetAttributeValue(identifier);
        this.Value.Text = GuiFormater.FormatGui(ratio, false, true, false, 1);
        // With a max identifier the text becomes the two formatted values joined by a slash, such
        // as 3/10.
        if (!string.IsNullOrEmpty(maxIdentifier))
        {
            ratio = target.GetAttributeValue(maxIdentifier);
            this.Value.Text += "/";
            this.Value.Text += GuiFormater.FormatGui(ratio, false, true, false, 1);
        }

        // When a max attribute is given, its delta is used; otherwise the delta of the attribute
        // itself.
        string deltaIdentifier = !string.IsNullOrEmpty(maxIdentifier) ? maxIdentifier : identifier;
        this.RefreshDelta(target.GetAttributeDelta(deltaIdentifier));

        // Reserves the width of the value text plus 2 pixels on the title's right so the title
        // does not run under the value; this must follow every change to Value.Text.
        this.Title.AgeTransform.PixelMarginRight = 2 + Value.Font.ComputeTextWidth(Value.Text, Value.AutoTruncate);
    }

    /// <summary>
    /// A negative delta picks the malus entry, a positive one the bonus entry, and zero the normal
    /// entry. Value is tinted only when that entry exists and is an extended element.
    /// </summary>
    private void RefreshDelta(float delta)
    {
        var guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
        Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");

        var identifier = string.Empty;
        if (delta < 0f)
        {
            identifier = "AttributeMalus";
        }
        else if (delta > 0f)
        {
            identifier = "AttributeBonus";
        }
        else
        {
            identifier = "AttributeNormal";
        }

        GuiElement element;
        if (guiPanelHelper.TryGetGuiElement(identifier, out element))
        {
            var extendedElement = element as ExtendedGuiElement;
            if (extendedElement != null)
            {
                this.Value.TintColor = (Color)extendedElement.Color;
            }
        }
    }
}
