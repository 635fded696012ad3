/*
 * Carries only the affected empire and the fixed event Name.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDustStolen : GameEvent
{
	public static Cyrotor.StaticString Name = "EventDustStolen";

	public EventDustStolen(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
