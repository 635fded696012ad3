/// <summary>
/// Base of the notifications of the dismantling of a device; each derived notification has its own
/// auto-popup option and popup.
/// </summary>
public class GuiNotificationDismantleDeviceUpdate : GuiNotification
{
	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		return raisedEvent is EventDismantleDeviceUpdate && base.LoadEvent(raisedEvent);
	}
}
