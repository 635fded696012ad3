/*
 * Has the same payload as the begun and state-change events. Only its own Name tells it apart.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventEncounterEnded : GameEvent
{
	public static Cyrotor.StaticString Name = "EventEncounterEnded";

	public EventEncounterEnded(Cyrotor.Unity.Game.Empire empire, EncounterStateChangeEventArgs eventArgs) : base(empire, Name)
	{
		EventArgs = eventArgs;
	}

	public EncounterStateChangeEventArgs EventArgs { get; private set; }
}
