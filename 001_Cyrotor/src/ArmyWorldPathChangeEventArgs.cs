/// <summary>
/// Event data pairing an army with its new world path and an estimated arrival time; only the time
/// stays settable afterward.
/// </summary>
public class ArmyWorldPathChangeEventArgs : System.EventArgs
{
	public Army Army { get; private set; }

	public WorldPath WorldPath { get; private set; }

	public double EstimatedTimeOfArrival { get; set; }

	public ArmyWorldPathChangeEventArgs(Army army, WorldPath worldPath, double estimatedTimeOfArrival)
	{
		Army = army;
		WorldPath = worldPath;
		EstimatedTimeOfArrival = estimatedTimeOfArrival;
	}
}
