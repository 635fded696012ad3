/*
 * Reuses the creeping-node dismantle panel as is and binds only the auto-popup toggle to the
 * dismantle-started setting, read when the status is defined and written when switched.
 */
using Cyrotor.Unity.Gui;
using UnityEngine;

public class NotificationPanelDismantleCreepingNodeStarted : NotificationPanelDismantleCreepingNodeUpdate
{
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationDismantleCreepingNodeStarted;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationDismantleCreepingNodeStarted = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
}
