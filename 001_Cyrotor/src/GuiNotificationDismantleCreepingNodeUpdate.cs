/// <summary>
/// Base of the notifications of the dismantling of a creeping node; each derived notification has its own
/// auto-popup option and popup.
/// </summary>
public class GuiNotificationDismantleCreepingNodeUpdate : GuiNotification
{
	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		return raisedEvent is EventDismantleCreepingNodeUpdate && base.LoadEvent(raisedEvent);
	}
}
