/*
 * Empire-scoped notice holding nothing but its owner and fixed Name.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventEmpirePlanNeeded : GameEvent
{
	public static Cyrotor.StaticString Name = "EventEmpirePlanNeeded";

	public EventEmpirePlanNeeded(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
