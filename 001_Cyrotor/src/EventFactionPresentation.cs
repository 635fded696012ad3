/*
 * Presentation notice with no empire, built on Event, whose only payload is the faction.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFactionPresentation : Event
{
	public static Cyrotor.StaticString Name = "EventFactionPresentation";

	public EventFactionPresentation(Faction faction) : base(Name)
	{
		Faction = faction;
	}

	public Faction Faction { get; private set; }
}
