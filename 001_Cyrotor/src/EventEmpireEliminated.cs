/*
 * Game-wide notice, built on Event rather than GameEvent, whose only payload is the empire being
 * eliminated.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Event;

public class EventEmpireEliminated : Event
{
	public static Cyrotor.StaticString Name = "EventEmpireEliminated";

	public EventEmpireEliminated(Cyrotor.Unity.Game.Empire eliminatedEmpire) : base(Name)
	{
		EliminatedEmpire = eliminatedEmpire;
	}

	public Cyrotor.Unity.Game.Empire EliminatedEmpire { get; private set; }
}
