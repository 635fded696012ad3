/*
 * Reports one empire discovering another major empire. It keeps the discovered empire and the
 * world position passed as the discovery point.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventMajorFactionDiscovery : GameEvent
{
	public static Cyrotor.StaticString Name = "EventMajorFactionDiscovery";

	public EventMajorFactionDiscovery(Cyrotor.Unity.Game.Empire empire, Empire discoveredEmpire, WorldPosition discoveryPosition) : base(empire, Name)
	{
		DiscoveredEmpire = discoveredEmpire;

		DiscoveryPosition = discoveryPosition;
	}

	public Empire DiscoveredEmpire { get; private set; }

	public WorldPosition DiscoveryPosition { get; private set; }
}
