/*
 * Shows a notification that a Kaiju was tamed: OnShow sets the header and takes the description
 * text from the GuiGlobalNotificationKaijuTamed, and the location callback centers the view on
 * that Kaiju and closes the panel.
 */
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationPanelKaijuTamed : NotificationPanelBase
{
	#region Prefab variables
	public AgePrimitiveLabel Description;
	#endregion

	#region Overrides

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);

		if (guiNotification != null && notificationItem != null)
		{
			this.SetHeader();

			GuiGlobalNotificationKaijuTamed gn = guiNotification as GuiGlobalNotificationKaijuTamed;
			if (gn != null)
			{
                this.Description.Text = gn.GenerateLocalizatedDescription();
			}
		}
	}

	private void OnShowLocationCB(GameObject obj)
	{
        GuiGlobalNotificationKaijuTamed gn = base.guiNotification as GuiGlobalNotificationKaijuTamed;
		if (gn != null)
		{
			GlobalEventKaijuTamed e = gn.RaisedEvent as GlobalEventKaijuTamed;
			if (e != null && e.Kaiju != null)
			{
				// The view centers and the panel hides only when the event carries a Kaiju with a
				// valid world position; otherwise the click does nothing.
				if (e.Kaiju.WorldPosition.IsValid)
				{
					IViewService viewService = Services.GetService<IViewService>();
					viewService.SelectAndCenter(e.Kaiju, true);
					this.Hide(false);
				}
			}
		}
	}
	#endregion
}
