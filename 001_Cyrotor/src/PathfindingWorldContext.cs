using System.Collections.Generic;

/// <summary>
/// Limits a pathfinding request to some tiles of the world.
/// </summary>
public class PathfindingWorldContext
{
	public PathfindingWorldContext(IEnumerable<WorldPosition> worldPositions)
	{
		this.WorldPositions = new HashSet<WorldPosition>(worldPositions);
	}

	public HashSet<WorldPosition> WorldPositions { get; private set; }
}
