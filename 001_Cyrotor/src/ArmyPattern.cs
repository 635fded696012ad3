/// <summary>
/// The units that the AI wants in an army; named only in the intelligence helper's contract.
/// </summary>
public class ArmyPattern
{
	public enum UnitPatternCategory
	{
	}
}
