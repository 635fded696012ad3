/*
 * Wraps encounter state-change arguments for an empire under the begun Name. The arguments object
 * is stored exactly as passed.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventEncounterBegun : GameEvent
{
	public static Cyrotor.StaticString Name = "EventEncounterBegun";

	public EventEncounterBegun(Cyrotor.Unity.Game.Empire empire, EncounterStateChangeEventArgs eventArgs) : base(empire, Name)
	{
		EventArgs = eventArgs;
	}

	public EncounterStateChangeEventArgs EventArgs { get; private set; }
}
