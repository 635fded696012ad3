/*
 * Shows the text of a creeping-node dismantle notification and can move the view to the node.
 * OnShow sets the header and, when the notification is of the dismantle-update kind and a GUI
 * element exists for the event's name, formats that element's description into the label. The
 * Started, Succeed and Suffered subclasses reuse this display and change only the auto-popup
 * setting.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using System.Collections;
using UnityEngine;

public class NotificationPanelDismantleCreepingNodeUpdate : NotificationPanelBase
{
	public AgePrimitiveLabel Description;

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (this.guiNotification != null && this.notificationItem != null)
		{
			this.SetHeader();
			GuiNotificationDismantleCreepingNodeUpdate guiNotificationDismantleCreepingNodeUpdate = this.guiNotification as GuiNotificationDismantleCreepingNodeUpdate;
			GuiElement guiElement;
			// A failed cast or a missing GUI element leaves the description label unchanged.
			if (guiNotificationDismantleCreepingNodeUpdate != null && base.GuiService.GuiPanelHelper.TryGetGuiElement(guiNotificationDismantleCreepingNodeUpdate.RaisedEvent.EventName, out guiElement))
			{
				this.Description.Text = this.guiNotification.FormatDescription(guiElement.Description, base.GuiService);
			}
		}
		yield break;
	}

	private void OnShowLocationCB(GameObject obj)
	{
		GuiNotificationDismantleCreepingNodeUpdate guiNotificationDismantleCreepingNodeUpdate = this.guiNotification as GuiNotificationDismantleCreepingNodeUpdate;
		if (guiNotificationDismantleCreepingNodeUpdate != null)
		{
			EventDismantleCreepingNodeUpdate eventDismantleCreepingNodeUpdate = guiNotificationDismantleCreepingNodeUpdate.RaisedEvent as EventDismantleCreepingNodeUpdate;
			if (eventDismantleCreepingNodeUpdate != null)
			{
				// An invalid position does nothing, and the panel stays open.
				if (eventDismantleCreepingNodeUpdate.CreepingNodeWorldPosition.IsValid)
				{
					IViewService service = Services.GetService<IViewService>();
					service.SelectAndCenter(eventDismantleCreepingNodeUpdate.CreepingNodeWorldPosition);
					// The panel is hidden only after the view has been centred on the node.
					this.Hide(false);
				}
			}
		}
	}
}
