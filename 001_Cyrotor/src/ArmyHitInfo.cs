/// <summary>
/// Snapshot of an army struck by a hit: its GUID, name, position and current unit count, the count
/// before the hit, the attacker's position and the kind of hit.
/// </summary>
public class ArmyHitInfo
{
	public enum HitType
	{
		Retaliate,
		Weather,
		Drown,
		Travel
	}

	public GameEntityGUID ArmyGUID;

	public string ArmyName;

	public int ArmyUnitCount;

	public WorldPosition ArmyPosition;

	public WorldPosition AttackerPosition;

	public HitType Hit;

	public int ArmyUnitCountBeforeHit;

	public ArmyHitInfo(Army army, int armyUnitBefore, WorldPosition attackerPosition, HitType hit)
	{
		ArmyGUID = army.GUID;
		ArmyName = army.LocalizedName;
		ArmyUnitCount = army.UnitsCount;
		ArmyUnitCountBeforeHit = armyUnitBefore;
		ArmyPosition = army.WorldPosition;
		AttackerPosition = attackerPosition;
		Hit = hit;
	}
}
