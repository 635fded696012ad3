/*
 * Pillage-started form of the pillage update panel; it changes only which auto-popup setting the
 * toggle reads and writes, and inherits all other behaviour.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using UnityEngine;

public class NotificationPanelPillageStarted : NotificationPanelPillageUpdate
{
	#region Utility methods
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationPillageStarted;
	}
	#endregion

	#region Event handlers 
	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationPillageStarted = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
	#endregion
}
