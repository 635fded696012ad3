using System;

/// <summary>
/// A battle unit dies.
/// </summary>
public class WorldBattleUnitDieEventArgs : EventArgs
{
	public WorldBattleUnitDieEventArgs(WorldBattleUnit worldBattleUnit)
	{
		this.WorldBattleUnit = worldBattleUnit;
	}

	public WorldBattleUnit WorldBattleUnit { get; private set; }
}
