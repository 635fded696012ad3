/*
 * Shows one unit ability in a tooltip. It looks up the GUI entry for the ability at its level and
 * fills in the icon, the localized title, and a tooltip that combines the title and the
 * description.
 */
using System.Linq;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class FeatureItemCapacity : MonoBehaviour
{
    #region Public fields
    public AgePrimitiveLabel Title;
    public AgePrimitiveImage Icon;
    public AgeTooltip Tooltip;
    #endregion

    #region Public methods
    public void SetContent(UnitAbilityReference abilityReference, IGuiPanelHelper guiPanelHelper)
    {
        if (this.Title != null)
        {
            // The raw ability name stays as the title if no GUI entry is found below.
            this.Title.Text = abilityReference.Name;
        }

        // Negative levels count as level 0, so an ability at level -1 is looked up under its name
        // followed by 0, and one at level 2 under its name followed by 2.
        var abilityName = abilityReference.Name + Mathf.Max(abilityReference.Level, 0);
        GuiElement guiElement;
        if (false == guiPanelHelper.TryGetGuiElement(abilityName, out guiElement))
        {
            Diagnostics.LogWarning("Cannot find a GuiElement for the ability {0}", abilityName);
            return;
        }

        Texture2D texture;
        if (guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture))
        {
            this.Icon.Image = texture;
            this.Icon.AgeTransform.Visible = true;
        }
        else
        {
            Diagnostics.LogWarning("Cannot find a texture Small in the GuiElement {0}", abilityName);
            this.Icon.AgeTransform.Visible = false;
        }

        if (this.Title != null)
        {
            this.Title.AgeTransform.Visible = true;
            this.Title.Text = AgeLocalizer.Instance.LocalizeString(guiElement.Title);
        }

        this.Tooltip.Content = AgeLocalizer.Instance.LocalizeString(guiElement.Title) + "\n \n" + AgeLocalizer.Instance.LocalizeString(guiElement.Description);
    }
    #endregion
}
