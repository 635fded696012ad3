/// <summary>
/// Abstract base for interaction results, built on Event with no empire. It keeps the instigator's
/// GUID, and subclasses pass in their own event name.
/// </summary>
abstract public class EventInteractionComplete : Cyrotor.Unity.Event.Event
{
	public EventInteractionComplete(Cyrotor.StaticString eventName, GameEntityGUID instigatorGUID) : base(eventName)
	{
		InstigatorGUID = instigatorGUID;
	}

	public GameEntityGUID InstigatorGUID { get; private set; }
}
