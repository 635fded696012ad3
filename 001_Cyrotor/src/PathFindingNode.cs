using System.Collections.Generic;

/// <summary>
/// A node of a pathfinding graph, on a tile, with the edges that leave it.
/// </summary>
public class PathFindingNode
{
	public PathFindingNode(WorldPosition position)
	{
		this.Position = position;
		this.Edges = new List<PathFindingEdge>();
	}

	public WorldPosition Position { get; private set; }

	public List<PathFindingEdge> Edges { get; private set; }
}
