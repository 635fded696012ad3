/// <summary>
/// A road of the cadaster, between two cities' tiles.
/// </summary>
public class Road
{
	public Road(WorldPosition[] worldPositions)
	{
		this.WorldPositions = worldPositions;
	}

	public WorldPosition[] WorldPositions { get; private set; }
}
