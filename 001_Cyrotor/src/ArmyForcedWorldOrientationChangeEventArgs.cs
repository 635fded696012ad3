/// <summary>
/// Event data carrying an army and the world orientation forced on it, both fixed at construction.
/// </summary>
public class ArmyForcedWorldOrientationChangeEventArgs : System.EventArgs
{
	public Army Army { get; private set; }
	public WorldOrientation ForcedWorldOrientation { get; private set; }

	public ArmyForcedWorldOrientationChangeEventArgs(Army army, WorldOrientation forcedWorldOrientation)
	{
		Army = army;
		ForcedWorldOrientation = forcedWorldOrientation;
	}
}
