/*
 * Reuses the device dismantle panel as is and binds only the auto-popup toggle to the
 * dismantle-device-suffered setting, read when the status is defined and written when switched.
 */
using Cyrotor.Unity.Gui;
using UnityEngine;

public class NotificationPanelDismantleDeviceSuffered : NotificationPanelDismantleDeviceUpdate
{
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationDismantleDeviceSuffered;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationDismantleDeviceSuffered = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
}
