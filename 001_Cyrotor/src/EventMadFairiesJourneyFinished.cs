/*
 * Empire-scoped notice with no payload beyond its owner and fixed Name.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventMadFairiesJourneyFinished : GameEvent
{
	public static Cyrotor.StaticString Name = "EventMadFairiesJourneyFinished";

	public EventMadFairiesJourneyFinished(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
