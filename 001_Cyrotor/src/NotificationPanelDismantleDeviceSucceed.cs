/*
 * Reuses the device dismantle panel as is and binds only the auto-popup toggle to the
 * dismantle-device-succeed setting, read when the status is defined and written when switched.
 */
using Cyrotor.Unity.Gui;
using UnityEngine;

public class NotificationPanelDismantleDeviceSucceed : NotificationPanelDismantleDeviceUpdate
{
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationDismantleDeviceSucceed;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationDismantleDeviceSucceed = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
}
