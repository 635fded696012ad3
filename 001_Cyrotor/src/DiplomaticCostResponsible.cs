/// <summary>
/// Byte-backed choice among the proposing, providing or receiving empire for a diplomatic cost.
/// </summary>
public enum DiplomaticCostResponsible : byte
{
	EmpireWhichProposes,
	EmpireWhichProvides,
	EmpireWhichReceives
}
