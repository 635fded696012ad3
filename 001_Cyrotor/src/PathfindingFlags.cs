using System;

/// <summary>
/// What a pathfinding request may ignore.
/// </summary>
[Flags]
public enum PathfindingFlags
{
	None = 0,
	IgnoreFogOfWar = 1,
	IgnoreArmies = 2,
	IgnoreDiplomacy = 4,
	IgnoreOtherEmpireDistrict = 8,
	IgnorePOI = 16,
	IgnoreSieges = 32,
	IgnoreKaijuGarrisons = 64,
}
