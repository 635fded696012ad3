/// <summary>
/// Failure result that passes its fixed Name and the instigator GUID to the base.
/// </summary>
public class EventInteractionFailed : EventInteractionComplete
{
	public static Cyrotor.StaticString Name = "EventInteractionFailed";

	public EventInteractionFailed(GameEntityGUID instigatorGUID) : base(Name, instigatorGUID)
	{
	}
}
