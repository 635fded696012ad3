/// <summary>
/// Names seven kinds of district separation, with None as the default value 0.
/// </summary>
public enum DistrictSeparationType
{
	None,
	Fence,
	Battlement,
	BattlementDoor,
	CliffBattlement,
	CliffBasic,
	CliffEnhanced
}
