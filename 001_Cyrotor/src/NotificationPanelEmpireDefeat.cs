/*
 * Fills a notification panel about an empire being eliminated. After the base show step it sets
 * the header and formats the event's description into the scroll view. When the event names an
 * eliminated empire, it rewrites the title with that empire's name and shows its faction's defeat
 * portrait. The auto-popup toggle reads and writes the empire-defeat setting.
 */
using Cyrotor;
using Cyrotor.Unity.Gui;
using System.Collections;
using UnityEngine;

public class NotificationPanelEmpireDefeat : NotificationPanelBase
{
	public AgeControlScrollView DescriptionSW;

	public AgePrimitiveLabel Description;

	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationEmpireDefeat;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationEmpireDefeat = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (this.guiNotification != null && this.notificationItem != null)
		{
			this.SetHeader();
			GuiNotificationEmpireDefeat guiNotificationEmpireDefeat = this.guiNotification as GuiNotificationEmpireDefeat;
			if (guiNotificationEmpireDefeat != null)
			{
				GuiElement guiElement;
				if (this.GuiService.GuiPanelHelper.TryGetGuiElement(guiNotificationEmpireDefeat.RaisedEvent.EventName, out guiElement))
				{
					this.Description.Text = guiNotificationEmpireDefeat.FormatDescription(guiElement.Description, this.GuiService);
					this.Description.AgeTransform.Height = this.DescriptionSW.Viewport.Height;
				}
				EventEmpireEliminated eventEmpireEliminated = guiNotificationEmpireDefeat.RaisedEvent as EventEmpireEliminated;
				// A missing empire leaves the title and portrait exactly as the header step set
				// them.
				if (eventEmpireEliminated != null && eventEmpireEliminated.EliminatedEmpire != null)
				{
					GuiEmpire guiEmpire = new GuiEmpire(eventEmpireEliminated.EliminatedEmpire as Empire);
					// The current title text is treated as a localization key, and the localized
					// result serves as a format string: the eliminated empire's name, coloured for
					// the player's view, fills {0}, so the name appears only if that string
					// contains the placeholder.
					this.Title.Text = this.AdaptColorsToTitleBackground(string.Format(AgeLocalizer.Instance.LocalizeString(this.Title.Text), guiEmpire.GetColorizedLocalizedName(guiNotificationEmpireDefeat.PlayerEmpire, false)));
					this.ImmersiveImage.Image = guiEmpire.GuiFaction.GetImageTexture(GuiPanel.IconSize.MoodDefeat, false);
				}
			}
		}
		yield break;
	}
}
