/*
 * Empire-scoped notice with no payload beyond the owner and its Name.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventEmpirePeaceRestored : GameEvent
{
	public static Cyrotor.StaticString Name = "EventEmpirePeaceRestored";

	public EventEmpirePeaceRestored(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
