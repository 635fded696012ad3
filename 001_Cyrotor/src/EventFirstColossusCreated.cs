/*
 * Tells an empire its first colossus was created. It records the unit's name as a StaticString
 * rather than a reference to the unit.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFirstColossusCreated : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFirstColossusCreated";

	public EventFirstColossusCreated(Cyrotor.Unity.Game.Empire empire, Cyrotor.StaticString unitName) : base(empire, Name)
	{
		UnitName = unitName;
	}

	public Cyrotor.StaticString UnitName { get; private set; }
}
