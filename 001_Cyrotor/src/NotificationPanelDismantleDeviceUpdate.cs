/*
 * Shows the text of a device dismantle notification and can move the view to the device. OnShow
 * sets the header and, when the notification is of the device-update kind and a GUI element exists
 * for the event's name, formats that element's description into the label. The Started, Succeed
 * and Suffered subclasses reuse this display and change only the auto-popup setting.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using System.Collections;
using UnityEngine;

public class NotificationPanelDismantleDeviceUpdate : NotificationPanelBase
{
	public AgePrimitiveLabel Description;

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (this.guiNotification != null && this.notificationItem != null)
		{
			this.SetHeader();
			GuiNotificationDismantleDeviceUpdate guiNotificationDismantleDeviceUpdate = this.guiNotification as GuiNotificationDismantleDeviceUpdate;
			GuiElement guiElement;
			// A failed cast or a missing GUI element leaves the description label unchanged.
			if (guiNotificationDismantleDeviceUpdate != null && base.GuiService.GuiPanelHelper.TryGetGuiElement(guiNotificationDismantleDeviceUpdate.RaisedEvent.EventName, out guiElement))
			{
				this.Description.Text = this.guiNotification.FormatDescription(guiElement.Description, base.GuiService);
			}
		}
		yield break;
	}

	private void OnShowLocationCB(GameObject obj)
	{
		GuiNotificationDismantleDeviceUpdate guiNotificationDismantleDeviceUpdate = this.guiNotification as GuiNotificationDismantleDeviceUpdate;
		if (guiNotificationDismantleDeviceUpdate != null)
		{
			EventDismantleDeviceUpdate eventDismantleDeviceUpdate = guiNotificationDismantleDeviceUpdate.RaisedEvent as EventDismantleDeviceUpdate;
			if (eventDismantleDeviceUpdate != null)
			{
				// An invalid device position does nothing, and the panel stays open.
				if (eventDismantleDeviceUpdate.DevicePosition.IsValid)
				{
					IViewService service = Services.GetService<IViewService>();
					service.SelectAndCenter(eventDismantleDeviceUpdate.DevicePosition);
					// The panel is hidden only after the view has been centred on the device.
					this.Hide(false);
				}
			}
		}
	}
}
