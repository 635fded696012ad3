/*
 * Reuses the creeping-node dismantle panel as is and binds only the auto-popup toggle to the
 * dismantle-succeed setting, read when the status is defined and written when switched.
 */
using Cyrotor.Unity.Gui;
using UnityEngine;

public class NotificationPanelDismantleCreepingNodeSucceed : NotificationPanelDismantleCreepingNodeUpdate
{
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationDismantleCreepingNodeSucceed;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationDismantleCreepingNodeSucceed = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
}
