/*
 * Empire-scoped notice carrying only its owner and the fixed Name.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFortressesAllOwned : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFortressesAllOwned";

	public EventFortressesAllOwned(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
