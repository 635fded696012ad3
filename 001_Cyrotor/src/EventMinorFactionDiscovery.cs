using Cyrotor.Unity.Event;

/// <summary>
/// Raised when an empire discovers a minor faction, on the tile where it found it.
/// </summary>
public class EventMinorFactionDiscovery : GameEvent
{
	public static Cyrotor.StaticString Name = "EventMinorFactionDiscovery";

	public EventMinorFactionDiscovery(Cyrotor.Unity.Game.Empire empire, MinorFaction minorFaction, WorldPosition discoveryPosition) : base(empire, EventMinorFactionDiscovery.Name)
	{
		this.MinorFaction = minorFaction;
		this.DiscoveryPosition = discoveryPosition;
	}

	public MinorFaction MinorFaction { get; private set; }

	public WorldPosition DiscoveryPosition { get; private set; }
}
