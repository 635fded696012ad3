/// <summary>
/// A river of the world: the tiles it flows through, from its source.
/// </summary>
public class WorldRiver
{
	public WorldRiver(short id, WorldPosition[] riverPositions)
	{
		this.Id = id;
		this.RiverPositions = riverPositions;
	}

	public short Id { get; private set; }

	public WorldPosition[] RiverPositions { get; private set; }
}
