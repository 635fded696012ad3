/// <summary>
/// Event data for an army's new world position, with an optional estimated arrival time and a
/// teleport flag; each constructor sets only part of it.
/// </summary>
public class ArmyWorldPositionChangeEventArgs : System.EventArgs
{
	public Army Army { get; private set; }

	public WorldPosition WorldPosition { get; private set; }

	public double EstimatedTimeOfArrival { get; private set; }

	public bool IsATeleport { get; private set; }

	/// <summary>
	/// With no time argument, EstimatedTimeOfArrival keeps its default of 0.
	/// </summary>
	public ArmyWorldPositionChangeEventArgs(Army army, WorldPosition worldPosition)
	{
		Army = army;
		WorldPosition = worldPosition;
		IsATeleport = false;
	}

	public ArmyWorldPositionChangeEventArgs(Army army, WorldPosition worldPosition, double estimatedTimeOfArrival)
	{
		Army = army;
		WorldPosition = worldPosition;
		EstimatedTimeOfArrival = estimatedTimeOfArrival;
		IsATeleport = false;
	}

	/// <summary>
	/// The teleport flag comes from the caller, and the arrival time stays at its default of 0.
	/// </summary>
	public ArmyWorldPositionChangeEventArgs(Army army, WorldPosition worldPosition, bool shouldTeleport)
	{
		Army = army;
		WorldPosition = worldPosition;
		IsATeleport = shouldTeleport;
	}
}
