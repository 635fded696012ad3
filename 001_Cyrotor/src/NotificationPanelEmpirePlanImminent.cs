/*
 * Shows a notification that an empire plan is imminent. It writes the header and a description
 * built from the event's GUI element, and its auto-popup toggle uses the plan-imminent setting.
 */
using Cyrotor.Unity.Gui;
using System.Collections;
using UnityEngine;

public class NotificationPanelEmpirePlanImminent : NotificationPanelBase
{
	public AgePrimitiveLabel Description;

	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationEmpirePlanImminent;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationEmpirePlanImminent = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (this.guiNotification != null && this.notificationItem != null)
		{
			this.SetHeader();
			GuiNotificationEmpirePlanImminent guiNotificationEmpirePlanImminent = this.guiNotification as GuiNotificationEmpirePlanImminent;
			GuiElement guiElement;
			// A failed cast or a missing GUI element leaves the description label unchanged.
			if (guiNotificationEmpirePlanImminent != null && base.GuiService.GuiPanelHelper.TryGetGuiElement(guiNotificationEmpirePlanImminent.RaisedEvent.EventName, out guiElement))
			{
				// The localized description is a format string whose {0} receives the event's turn
				// count as text, so a count of 3 puts "3" in place of the placeholder.
				this.Description.Text = string.Format(AgeLocalizer.Instance.LocalizeString(guiElement.Description), (guiNotificationEmpirePlanImminent.RaisedEvent as EventEmpirePlanImminent).NumberOfTurns.ToString());
			}
		}
		yield break;
	}
}
