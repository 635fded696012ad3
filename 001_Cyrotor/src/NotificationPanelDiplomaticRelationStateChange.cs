/*
 * Fills a notification panel about a change in diplomatic relation with another empire. After the
 * base show step finishes, it writes the header, formats the event's description into a scrolling
 * label, sets the title and a mood portrait from the other empire's faction, and fills two rows
 * (title, tooltip, icon) from the GUI elements named by the previous and the new relation state.
 * The auto-popup toggle reads and writes one stored setting on the notification settings service,
 * so the checkbox and the preference stay in step.
 */
using Cyrotor;
using Cyrotor.Unity.Gui;
using System.Collections;
using UnityEngine;

public class NotificationPanelDiplomaticRelationStateChange : NotificationPanelBase
{
	public AgeTransform DescriptionGroup;

	public AgeControlScrollView DescriptionSW;

	public AgePrimitiveLabel Description;

	public AgePrimitiveImage PreviousRelationIcon;

	public AgePrimitiveLabel PreviousRelationTitle;

	public AgePrimitiveImage NewRelationIcon;

	public AgePrimitiveLabel NewRelationTitle;

	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		// Assigned after the base call, so this panel's own setting is the last value written to
		// the toggle.
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationDiplomaticRelationStateChange;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		// Stores the toggle's new state as this notification type's preference before the base
		// refresh runs.
		this.guiNotificationSettingsService.AutoPopupNotificationDiplomaticRelationStateChange = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		// The notification and its item are read only after the base show coroutine completes.
		yield return base.OnShow(parameters);
		if (this.guiNotification != null && this.notificationItem != null)
		{
			this.SetHeader();
			GuiNotificationDiplomaticRelationStateChange guiNotificationDiplomaticRelationStateChange = this.guiNotification as GuiNotificationDiplomaticRelationStateChange;
			if (guiNotificationDiplomaticRelationStateChange != null)
			{
				GuiElement guiElement;
				if (this.GuiService.GuiPanelHelper.TryGetGuiElement(guiNotificationDiplomaticRelationStateChange.RaisedEvent.EventName, out guiElement))
				{
					this.Description.Text = guiNotificationDiplomaticRelationStateChange.FormatDescription(guiElement.Description, this.GuiService);
					// The label is given the viewport's height, so the description fills the
					// visible area of the scroll view.
					this.Description.AgeTransform.Height = this.DescriptionSW.Viewport.Height;
				}
				EventDiplomaticRelationStateChange eventDiplomaticRelationStateChange = guiNotificationDiplomaticRelationStateChange.RaisedEvent as EventDiplomaticRelationStateChange;
				// Without an empire on the event, the title, portrait and both relation rows keep
				// whatever they already showed.
				if (eventDiplomaticRelationStateChange != null && eventDiplomaticRelationStateChange.EmpireWithWhichTheStatusChange != null)
				{
					GuiEmpire guiEmpire = new GuiEmpire(eventDiplomaticRelationStateChange.EmpireWithWhichTheStatusChange);
					this.Title.Text = this.AdaptColorsToTitleBackground(guiNotificationDiplomaticRelationStateChange.Title);
					this.ImmersiveImage.Image = guiEmpire.GuiFaction.GetImageTexture(GuiPanel.IconSize.Mood, false);
					if (this.GuiService.GuiPanelHelper.TryGetGuiElement(eventDiplomaticRelationStateChange.PreviousDiplomaticRelationStateName, out guiElement))
					{
						this.PreviousRelationTitle.Text = guiElement.Title;
						this.PreviousRelationTitle.AgeTransform.AgeTooltip.Content = guiElement.Description;
						// The icon gets a copy of the title's tooltip, so hovering either one
						// shows the same relation description.
						this.PreviousRelationIcon.AgeTransform.AgeTooltip.Copy(this.PreviousRelationTitle.AgeTransform.AgeTooltip);
						Texture2D image;
						// If no small icon is found, the icon's current image is left in place.
						if (this.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image))
						{
							this.PreviousRelationIcon.Image = image;
						}
					}
					// guiElement is reused here; a failed lookup leaves the new relation row
					// unchanged.
					if (this.GuiService.GuiPanelHelper.TryGetGuiElement(eventDiplomaticRelationStateChange.DiplomaticRelationStateName, out guiElement))
					{
						this.NewRelationTitle.Text = guiElement.Title;
						this.NewRelationTitle.AgeTransform.AgeTooltip.Content = guiElement.Description;
						this.NewRelationIcon.AgeTransform.AgeTooltip.Copy(this.NewRelationTitle.AgeTransform.AgeTooltip);
						Texture2D image2;
						if (this.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image2))
						{
							this.NewRelationIcon.Image = image2;
						}
					}
				}
			}
		}
		yield break;
	}
}
