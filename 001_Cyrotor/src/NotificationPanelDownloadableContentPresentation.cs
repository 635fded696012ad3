/*
 * Presents a downloadable content package in a notification panel. After the base show step it
 * sets the header. When the event carries content whose name matches a GUI element, it takes the
 * name from that element's localized title, the lore text from a key built from the element's
 * name, the portrait from its mood-sized icon, and the content description from the element's
 * description.
 */
using Cyrotor.Unity.Gui;
using System.Collections;
using UnityEngine;

public class NotificationPanelDownloadableContentPresentation : NotificationPanelBase
{
	public AgePrimitiveLabel Name;

	public AgePrimitiveLabel Description;

	public AgePrimitiveLabel ContentDescription;

	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationDownloadableContentPresentation;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationDownloadableContentPresentation = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (this.guiNotification != null)
		{
			GuiNotificationDownloadableContentPresentation notification = this.guiNotification as GuiNotificationDownloadableContentPresentation;
			EventDownloadableContentPresentation eventDownloadableContentPresentation = notification.RaisedEvent as EventDownloadableContentPresentation;
			this.SetHeader();
			GuiElement guiElement;
			// Both the event type and the GUI element lookup must succeed, or none of the four
			// fields is written.
			if (eventDownloadableContentPresentation != null && base.GuiService.GuiPanelHelper.TryGetGuiElement(eventDownloadableContentPresentation.DownloadableContent.Name, out guiElement))
			{
				this.Name.Text = AgeLocalizer.Instance.LocalizeString(guiElement.Title);
				// The lore key is built as "%" + element name + "Lore", so an element named X
				// makes the localizer look up %XLore.
				this.Description.Text = AgeLocalizer.Instance.LocalizeString("%" + guiElement.Name + "Lore");
				Texture2D texture;
				if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Mood, out texture))
				{
					this.ImmersiveImage.Image = texture;
				}
				else
				{
					// Cleared when no icon is found, rather than keeping the image already on the
					// panel.
					this.ImmersiveImage.Image = null;
				}
				this.ContentDescription.Text = guiElement.Description;
			}
		}
		yield break;
	}
}
