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

	/// <summary>
	/// Gets or sets what moves on the road: ground units, unless it is a sea lane.
	/// </summary>
	public PathfindingMovementCapacity PathfindingMovementCapacity { get; set; } = PathfindingMovementCapacity.Ground;
}
