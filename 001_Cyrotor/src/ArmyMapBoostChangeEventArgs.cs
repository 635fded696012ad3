/// <summary>
/// Event data pairing an army with a map boost's name and the change action that concerns it.
/// </summary>
public class ArmyMapBoostChangeEventArgs : System.EventArgs
{
	public Army Army { get; private set; }
	public MapBoostInfo MapBoostInfo { get; private set; }

	public ArmyMapBoostChangeEventArgs(Army army, MapBoostInfo mapBoostInfo)
	{
		Army = army;
		MapBoostInfo = mapBoostInfo;
	}
}
