/*
 * Reuses the creeping-node dismantle panel as is and binds only the auto-popup toggle to the
 * dismantle-suffered setting, read when the status is defined and written when switched.
 */
using Cyrotor.Unity.Gui;
using UnityEngine;

public class NotificationPanelDismantleCreepingNodeSuffered : NotificationPanelDismantleCreepingNodeUpdate
{
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationDismantleCreepingNodeSuffered;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationDismantleCreepingNodeSuffered = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
}
