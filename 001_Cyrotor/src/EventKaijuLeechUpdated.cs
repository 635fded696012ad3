/*
 * Reports a kaiju's leech being cleared or generated. The owning empire is read from the kaiju in
 * the base call, so a null kaiju throws before any field is set.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventKaijuLeechUpdated : GameEvent
{
	public static Cyrotor.StaticString Name = "EventKaijuLeechUpdated";

	public EventKaijuLeechUpdated(Kaiju kaiju, UpdateOperation operation)
		: base(kaiju.Empire, Name)
	{
		Kaiju = kaiju;
		Operation = operation;
	}

	public enum UpdateOperation
	{
		Clear,
		Generate
	}

	public Kaiju Kaiju { get; private set; }

	public UpdateOperation Operation { get; private set; }
}
