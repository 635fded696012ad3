/*
 * Describes an active downloadable content item with its icon and one multi-line label built from
 * its GUI entry and localized strings.
 */
using System;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class FeatureItemDlcIconDescription : MonoBehaviour
{
    public AgePrimitiveLabel Title;
    public AgePrimitiveImage Icon;

    public void SetContent(DownloadableContent downloadableContent)
    {
        IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
        Cyrotor.Unity.Gui.GuiElement guiElement = null;
        // If there is no GUI panel helper, or no entry under the content's name, the icon and
        // title are left unchanged.
        if (guiPanelHelper != null && guiPanelHelper.TryGetGuiElement(downloadableContent.Name, out guiElement))
        {
            Texture2D texture;
            if (guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture))
            {
                this.Icon.Image = texture;
            }
            this.Title.Text = "#57BCE6#" + AgeLocalizer.Instance.LocalizeString(guiElement.Title) + " ";

            this.Title.Text += AgeLocalizer.Instance.LocalizeString("%DlcActivatedTitle");
            this.Title.Text += "\n" + AgeLocalizer.Instance.LocalizeString(guiElement.Description);
            // The localization key for the type line is built from the content type, so each type
            // needs its own key of the form %DownloadableContentType<Type>Title.
            this.Title.Text += "\n" + "#57BCE6#" + AgeLocalizer.Instance.LocalizeString("%DownloadableContentType" + downloadableContent.Type.ToString() + "Title");
        }
    }
}
