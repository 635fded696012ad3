/// <summary>
/// The search that pathfinding runs over the tiles.
/// </summary>
public class PathfindingAStar
{
	/// <summary>
	/// Tells a location search where to stop.
	/// </summary>
	public delegate bool StopPredicate(WorldPosition start, WorldPosition current);
}
