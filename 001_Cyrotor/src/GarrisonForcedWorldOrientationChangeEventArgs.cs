/// <summary>
/// Event data carrying a garrison and the world orientation forced on it, both fixed at
/// construction; the army version above has the same shape.
/// </summary>
public class GarrisonForcedWorldOrientationChangeEventArgs : System.EventArgs
{
	public Garrison Garrison { get; private set; }
	public WorldOrientation ForcedWorldOrientation { get; private set; }

	public GarrisonForcedWorldOrientationChangeEventArgs(Garrison garrison, WorldOrientation forcedWorldOrientation)
	{
		Garrison = garrison;
		ForcedWorldOrientation = forcedWorldOrientation;
	}
}
