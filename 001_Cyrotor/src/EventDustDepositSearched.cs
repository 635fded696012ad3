/*
 * Empire-scoped notice carrying no data beyond its owner and fixed Name.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDustDepositSearched : GameEvent
{
	public static Cyrotor.StaticString Name = "EventDustDepositSearched";

	public EventDustDepositSearched(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
