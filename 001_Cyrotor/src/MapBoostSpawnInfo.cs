/// <summary>
/// Where a map boost spawns.
/// </summary>
public class MapBoostSpawnInfo
{
	public MapBoostSpawnInfo(WorldPosition worldPosition)
	{
		this.WorldPosition = worldPosition;
	}

	public WorldPosition WorldPosition { get; private set; }
}
