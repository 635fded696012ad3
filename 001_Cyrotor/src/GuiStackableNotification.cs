/// <summary>
/// A notification that takes the later events of its type while it is listed: the notification
/// service hands them to AddEvent rather than making another notification.
/// </summary>
public class GuiStackableNotification : GuiNotification
{
	public virtual bool AddEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		return base.LoadEvent(raisedEvent);
	}
}
