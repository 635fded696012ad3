using Cyrotor;

/// <summary>
/// The army action of founding a city: the reasons a region cannot take one, which resettling
/// gives too.
/// </summary>
public class ArmyAction_Colonization : ArmyAction
{
	public static readonly StaticString RegionAlreadyColonized = "ArmyActionRegionAlreadyColonized";

	public static readonly StaticString TerrainNotConstructible = "ArmyActionTerrainNotConstructible";
}
