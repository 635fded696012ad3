/*
 * Reports an empire taking its first oceanic region. It keeps both the region object and a
 * specific world position passed alongside it.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFirstOceanicRegionControlled : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFirstOceanicRegionControlled";

	public EventFirstOceanicRegionControlled(Cyrotor.Unity.Game.Empire empire, Region region, WorldPosition worldPosition) : base(empire, Name)
	{
		Region = region;
		WorldPosition = worldPosition;
	}

	public Region Region { get; private set; }

	public WorldPosition WorldPosition { get; private set; }
}
