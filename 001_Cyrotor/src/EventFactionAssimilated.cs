/*
 * Reports a faction's assimilation for an empire. The Assimilated flag is stored as given, so this
 * one event type covers both the true and the false outcome.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFactionAssimilated : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFactionAssimilated";

	public EventFactionAssimilated(Cyrotor.Unity.Game.Empire empire, Faction faction, bool assimilated) : base(empire, Name)
	{
		Assimilated = assimilated;

		Faction = faction;
	}

	public bool Assimilated { get; private set; }

	public Faction Faction { get; private set; }
}
