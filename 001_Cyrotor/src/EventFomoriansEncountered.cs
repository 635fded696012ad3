/*
 * Records an encounter with the Fomorian faction for an empire. It holds the faction object and
 * the world position passed as the discovery point.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFomoriansEncountered : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFomoriansEncountered";

	public EventFomoriansEncountered(Cyrotor.Unity.Game.Empire empire, Faction faction, WorldPosition discoveryPosition) : base(empire, Name)
	{
		Faction = faction;

		DiscoveryPosition = discoveryPosition;
	}

	public Faction Faction { get; private set; }

	public WorldPosition DiscoveryPosition { get; private set; }
}
