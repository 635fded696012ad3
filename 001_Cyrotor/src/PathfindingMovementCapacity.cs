using System;

/// <summary>
/// Where a mover can go.
/// </summary>
[Flags]
public enum PathfindingMovementCapacity
{
	None = 0,
	Ground = 1,
	Water = 2,
	FrozenWater = 4,
	Crusher = 8,
	IgnoreFlotsam = 16,
	FasterWater = 32,
	FrozenRiverSurfer = 64,
	IceWalker = 128,
	All = Ground | Water | FrozenWater | Crusher | IgnoreFlotsam | FasterWater | FrozenRiverSurfer | IceWalker,
}
