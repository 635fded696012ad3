/// <summary>
/// Success result carrying the dropped items as an array. The event name comes from the caller
/// rather than from Name, so the caller can pass Name, DustEclipseOverride or any other name.
/// </summary>
public class EventInteractionSucceeded : EventInteractionComplete
{
	public static Cyrotor.StaticString Name = "EventInteractionSucceeded";
	public static Cyrotor.StaticString DustEclipseOverride = "EventDustDepositsFound";

	public EventInteractionSucceeded(GameEntityGUID instigatorGUID, IDroppable[] droppables, Cyrotor.StaticString name) : base(name, instigatorGUID)
	{
		Droppables = droppables;
	}

	public IDroppable[] Droppables { get; private set; }
}
