/*
 * Reuses the device dismantle panel as is and binds only the auto-popup toggle to the
 * dismantle-device-started setting, read when the status is defined and written when switched.
 */
using Cyrotor.Unity.Gui;
using UnityEngine;

public class NotificationPanelDismantleDeviceStarted : NotificationPanelDismantleDeviceUpdate
{
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationDismantleDeviceStarted;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationDismantleDeviceStarted = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
}
