/*
 * Holds a turn count for an empire. NumberOfTurns has a public setter, so it can change after
 * construction.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventEmpirePlanImminent : GameEvent
{
	public static Cyrotor.StaticString Name = "EventEmpirePlanImminent";

	public EventEmpirePlanImminent(Cyrotor.Unity.Game.Empire empire, int numberOfTurns) : base(empire, Name)
	{
		NumberOfTurns = numberOfTurns;
	}

	public int NumberOfTurns { get; set; }
}
