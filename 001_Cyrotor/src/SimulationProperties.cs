/*
 * Holds the simulation property names as shared StaticString keys, each made once when the class
 * is first initialized and kept read-only afterwards. Code that reads or writes a property passes
 * one of these fields rather than its own string; in the shown code, Tradable.ApplySalesTaxes
 * passes MarketSalesTaxRate to Empire.GetPropertyValue. Each literal spells the name of the field
 * that holds it.
 */
using Cyrotor;

/// <summary>
/// The names of the simulation's properties that the game reads and writes.
/// </summary>
public static class SimulationProperties
{
	/// <summary>
	/// Each field's key comes from its literal, not from the field's name. Renaming a field leaves
	/// the key unchanged. Editing a literal changes the name that every caller of that field
	/// passes. No initializer reads another field, so the order of these declarations does not
	/// matter.
	/// </summary>
	public static readonly StaticString ActionPointsSpent = new StaticString("ActionPointsSpent");

	public static readonly StaticString CreepingNodeTimesUpgraded = new StaticString("CreepingNodeTimesUpgraded");

	public static readonly StaticString CreepingNodeDismantlePower = new StaticString("CreepingNodeDismantlePower");

	public static readonly StaticString LavapoolStock = new StaticString("LavapoolStock");

	public static readonly StaticString NetLavapool = new StaticString("NetLavapool");

	public static readonly StaticString Armor = new StaticString("Armor");

	public static readonly StaticString Attack = new StaticString("Attack");

	public static readonly StaticString BattleMorale = new StaticString("BattleMorale");

	public static readonly StaticString ArmyUnitSlot = new StaticString("ArmyUnitSlot");

	public static readonly StaticString AssignmentCooldown = new StaticString("AssignmentCooldown");

	public static readonly StaticString CityAntiSpy = new StaticString("CityAntiSpy");

	public static readonly StaticString CityDefensePoint = new StaticString("CityDefensePoint");

	public static readonly StaticString CityDefensePointLossPerTurn = new StaticString("CityDefensePointLossPerTurn");

	public static readonly StaticString CityDefensePointRecoveryPerTurn = new StaticString("CityDefensePointRecoveryPerTurn");

	public static readonly StaticString CityFoodPerPopulation = new StaticString("CityFoodPerPopulation");

	public static readonly StaticString CityGrowthStock = new StaticString("CityGrowthStock");

	public static readonly StaticString CityIndustryPerPopulation = new StaticString("CityIndustryPerPopulation");

	public static readonly StaticString CityOwnedTurn = new StaticString("CityOwnedTurn");

	public static readonly StaticString CooldownReduction = new StaticString("CooldownReduction");

	public static readonly StaticString Defense = new StaticString("Defense");

	public static readonly StaticString DetectionRange = new StaticString("DetectionRange");

	public static readonly StaticString DistrictCityPoint = new StaticString("DistrictCityPoint");

	public static readonly StaticString DistrictDust = new StaticString("DistrictDust");

	public static readonly StaticString DistrictFood = new StaticString("DistrictFood");

	public static readonly StaticString DistrictIndustry = new StaticString("DistrictIndustry");

	public static readonly StaticString DistrictScience = new StaticString("DistrictScience");

	public static readonly StaticString EarthquakePower = new StaticString("EarthquakePower");

	public static readonly StaticString EmpireMoneyUpkeep = new StaticString("EmpireMoneyUpkeep");

	public static readonly StaticString FoodPopulation = new StaticString("FoodPopulation");

	public static readonly StaticString FortificationPower = new StaticString("FortificationPower");

	public static readonly StaticString GameSpeedMultiplier = new StaticString("GameSpeedMultiplier");

	public static readonly StaticString Health = new StaticString("Health");

	public static readonly StaticString InGarrisonRegenModifier = new StaticString("InGarrisonRegenModifier");

	public static readonly StaticString IsInteractionBlocked = new StaticString("IsInteractionBlocked");

	public static readonly StaticString IndustryPopulation = new StaticString("IndustryPopulation");

	public static readonly StaticString InfiltrationDuration = new StaticString("InfiltrationDuration");

	public static readonly StaticString KaijuLeechPerTurn = new StaticString("KaijuLeechPerTurn");

	public static readonly StaticString Level = new StaticString("Level");

	/// <summary>
	/// Tradable.ApplySalesTaxes reads this value from the empire, or uses 0 when the empire is
	/// null. A buyout multiplies the price by one plus the rate; any other transaction type
	/// multiplies it by one minus the rate. For example, a rate of 0.1 on a price of 100 gives 110
	/// to a buyer and 90 to a seller.
	/// </summary>
	public static readonly StaticString MarketSalesTaxRate = new StaticString("MarketSalesTaxRate");

	public static readonly StaticString MaximumAssignmentCooldown = new StaticString("MaximumAssignmentCooldown");

	public static readonly StaticString MaximumCityDefensePoint = new StaticString("MaximumCityDefensePoint");

	public static readonly StaticString MaximumDistrictLevel = new StaticString("MaximumDistrictLevel");

	public static readonly StaticString MaximumHealth = new StaticString("MaximumHealth");

	public static readonly StaticString MaximumInfiltrationLevel = new StaticString("MaximumInfiltrationLevel");

	public static readonly StaticString MaximumMovement = new StaticString("MaximumMovement");

	public static readonly StaticString MaximumMovementOnLand = new StaticString("MaximumMovementOnLand");

	public static readonly StaticString MaximumMovementOnWater = new StaticString("MaximumMovementOnWater");

	public static readonly StaticString MaximumNumberOfActionPoints = new StaticString("MaximumNumberOfActionPoints");

	public static readonly StaticString MaximumNumberOfTradeRoutes = new StaticString("MaximumNumberOfTradeRoutes");

	public static readonly StaticString MaximumPillageCooldown = new StaticString("MaximumPillageCooldown");

	public static readonly StaticString MaximumPillageDefense = new StaticString("MaximumPillageDefense");

	public static readonly StaticString MaximumUnitSlotCount = new StaticString("MaximumUnitSlotCount");

	public static readonly StaticString MilitaryPower = new StaticString("MilitaryPower");

	public static readonly StaticString MilitaryUpkeep = new StaticString("MilitaryUpkeep");

	public static readonly StaticString Movement = new StaticString("Movement");

	public static readonly StaticString MovementRatio = new StaticString("MovementRatio");

	public static readonly StaticString NetCityGrowth = new StaticString("NetCityGrowth");

	public static readonly StaticString NumberOfCities = new StaticString("NumberOfCities");

	public static readonly StaticString NumberOfExtensionAround = new StaticString("NumberOfExtensionAround");

	public static readonly StaticString NumberOfRebuildPacifiedVillage = new StaticString("NumberOfRebuildPacifiedVillage");

	public static readonly StaticString OvergrownCityRazeCityCooldownInTurns = new StaticString("OvergrownCityRazeCityCooldownInTurns");

	public static readonly StaticString Ownership = new StaticString("Ownership");

	public static readonly StaticString OwnershipRecoveryPerTurn = new StaticString("OwnershipRecoveryPerTurn");

	public static readonly StaticString PillageCooldown = new StaticString("PillageCooldown");

	public static readonly StaticString PillageDefense = new StaticString("PillageDefense");

	public static readonly StaticString PillageDefenseRecovery = new StaticString("PillageDefenseRecovery");

	public static readonly StaticString PillagePower = new StaticString("PillagePower");

	public static readonly StaticString Population = new StaticString("Population");

	public static readonly StaticString PopulationBonus = new StaticString("PopulationBonus");

	public static readonly StaticString PopulationBuyoutCooldown = new StaticString("PopulationBuyoutCooldown");

	public static readonly StaticString RoundUpBonusPerTurn = new StaticString("RoundUpBonusPerTurn");

	public static readonly StaticString RoundUpProgress = new StaticString("RoundUpProgress");

	public static readonly StaticString RoundUpTurnToActivate = new StaticString("RoundUpTurnToActivate");

	public static readonly StaticString SharedSightActive = new StaticString("SharedSightActive");

	public static readonly StaticString SharedSightExploration = new StaticString("SharedSightExploration");

	public static readonly StaticString SharedSightHeight = new StaticString("SharedSightHeight");

	public static readonly StaticString SharedSightRange = new StaticString("SharedSightRange");

	public static readonly StaticString SpawnedKaijusCounter = new StaticString("SpawnedKaijusCounter");

	public static readonly StaticString TeleportationRange = new StaticString("TeleportationRange");

	public static readonly StaticString TemplesSearchedThisSeason = new StaticString("TemplesSearchedThisSeason");

	public static readonly StaticString UnitAccumulatedExperience = new StaticString("UnitAccumulatedExperience");

	public static readonly StaticString UnitExperienceGainPerTurn = new StaticString("UnitExperienceGainPerTurn");

	public static readonly StaticString UnitExperienceReward = new StaticString("UnitExperienceReward");

	public static readonly StaticString UnitNextLevelExperience = new StaticString("UnitNextLevelExperience");

	public static readonly StaticString UnitRegenPerTurn = new StaticString("UnitRegenPerTurn");

	public static readonly StaticString UnitSlotCount = new StaticString("UnitSlotCount");

	public static readonly StaticString VisionHeight = new StaticString("VisionHeight");

	public static readonly StaticString VisionRange = new StaticString("VisionRange");
}
