/// <summary>
/// Event data pairing an army with a flag saying whether a unit was immolated.
/// </summary>
public class ArmyUnitsImmolatedEventArgs : System.EventArgs
{
	public Army Army { get; private set; }
	public bool UnitImmolated { get; private set; }

	public ArmyUnitsImmolatedEventArgs(Army army, bool immolated)
	{
		Army = army;
		UnitImmolated = immolated;
	}
}
