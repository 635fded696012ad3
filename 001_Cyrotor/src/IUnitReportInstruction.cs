/// <summary>
/// An instruction that reports on a unit.
/// </summary>
public interface IUnitReportInstruction
{
	GameEntityGUID UnitGUID { get; }
}
