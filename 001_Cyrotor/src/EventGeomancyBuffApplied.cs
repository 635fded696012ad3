/*
 * Empire-scoped notice holding no data besides its owner and Name.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventGeomancyBuffApplied : GameEvent
{
	public static Cyrotor.StaticString Name = "EventGeomancyBuffApplied";

	public EventGeomancyBuffApplied(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
