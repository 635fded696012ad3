/*
 * Generic encounter state-change notice. It shares the EncounterStateChangeEventArgs payload type
 * with the begun and ended events; Name tells them apart.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventEncounterStateChange : GameEvent
{
	public static Cyrotor.StaticString Name = "EventEncounterStateChange";

	public EventEncounterStateChange(Cyrotor.Unity.Game.Empire empire, EncounterStateChangeEventArgs eventArgs) : base(empire, Name)
	{
		EventArgs = eventArgs;
	}

	public EncounterStateChangeEventArgs EventArgs { get; private set; }
}
