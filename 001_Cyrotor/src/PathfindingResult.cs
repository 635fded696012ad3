/// <summary>
/// What a pathfinding request found: the path, if any.
/// </summary>
public class PathfindingResult
{
	public PathfindingResult(WorldPath worldPath)
	{
		this.WorldPath = worldPath;
	}

	public WorldPath WorldPath { get; private set; }
}
