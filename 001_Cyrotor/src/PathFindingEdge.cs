/// <summary>
/// An edge of a pathfinding graph, to its destination node: within an area of the graph, or
/// between two areas (Inter).
/// </summary>
public class PathFindingEdge
{
	public PathFindingEdge(PathFindingNode destination, PathFindingEdge.EdgeType type)
	{
		this.Destination = destination;
		this.Type = type;
	}

	public enum EdgeType
	{
		Intra,
		Inter
	}

	public PathFindingNode Destination { get; private set; }

	public PathFindingEdge.EdgeType Type { get; private set; }
}
