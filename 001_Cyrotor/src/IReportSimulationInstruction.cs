/// <summary>
/// Combines report packing with IUnitReportInstruction and adds a read-only silent flag.
/// </summary>
public interface IReportSimulationInstruction : IReportInstruction, IUnitReportInstruction
{
	bool SilentInstruction { get; }
}
