/*
 * Declares the AI's military estimation service. It scores the military power of units, garrisons,
 * kaijus, regions and empires, and builds army patterns and recruitment combinations. It also
 * answers region questions about access, colonizing and exploring. Every Evaluate method returns a
 * float, but the battle estimators write into ref floats instead, and the region lists are filled
 * through ref List parameters.
 */
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;

public interface IIntelligenceAIHelper : IService
{
	int NumberOfBattleRound { get; }

	/// <summary>
	/// militaryPower is passed by ref, so the value for the first garrison and its reinforcements,
	/// computed with availableTile as an input, lands in the caller's own variable.
	/// </summary>
	void ComputeMPBasedOnBattleArea(IGarrison firstGarrison, List<IGarrison> reinforcements, int availableTile, ref float militaryPower);

	void EstimateMPInBattleground(Garrison attacker, Garrison defender, ref float attackerMP, ref float defenderMP);

	/// <summary>
	/// Works like the overload above but adds an explicit attackFrom position. Both write attacker
	/// and defender power into the caller's ref variables.
	/// </summary>
	void EstimateMPInBattleground(Garrison attacker, WorldPosition attackFrom, Garrison defender, ref float attackerMP, ref float defenderMP);

	float EvaluateMajorFactionMaxMilitaryPowerOnRegion(Empire empire, int regionIndex);

	float EvaluateMaxMilitaryPowerOfRegion(Empire empire, int regionIndex);

	float EvaluateMilitaryPowerOfAllyUnit(Unit unit, float additionalHealthPoint = 0f);

	float EvaluateMilitaryPowerOfBesieger(Empire empire, int regionIndex);

	float EvaluateMilitaryPowerOfEmpireBestArmy(Empire myEmpire, Empire otherEmpire);

	float EvaluateMilitaryPowerOfGarrison(Empire empire, Garrison garrison, int turnCount = 0);

	float EvaluateMilitaryPowerOfKaiju(Empire empire, Kaiju kaiju, int turnCount = 0);

	float EvaluateMilitaryPowerOfOpponentEmpireBestUnit(Empire myEmpire, Empire otherEmpire);

	float EvaluateMilitaryPowerOfOpponentUnit(Empire empire, Unit unit, float additionalHealthPoint = 0f);

	float EvaluateMinorFactionMaxArmyPower(Empire empire, int regionIndex);

	float EvaluateMinorFactionMaxArmyPowerInArea(Empire empire, Region region);

	float EvaluateMinorFactionMaxMilitaryPower(Empire empire, int regionIndex);

	float EvaluateNeedOfShipTechnology(Empire empire, float ratioOfExplorationToReach);

	Intelligence.BestRecruitementCombination FillArmyPattern(int empireIndex, RequestUnitListMessage requestUnitListMessage, AILayer_Military militaryLayer);

	void FillAvailableUnitDesignList(Empire empire);

	ArmyPattern GenerateArmyPattern(Empire empire, float minArmyPower, bool perUnitTest, int timeInTurn, AIArmyPatternDefinition armyPatternDefinition = null);

	ArmyPattern GenerateMaxPowerArmyPattern(Empire empire, bool perUnitTest, int timeInTurn, AIArmyPatternDefinition armyPatternDefinition = null);

	/// <summary>
	/// GetAIStrengthBelief and UpdateAIStrengthBelief share one key, an empire index plus a unit
	/// body definition name, and the update also takes a boost.
	/// </summary>
	float GetAIStrengthBelief(int empireIndex, StaticString unitBodyDefinitionName);

	UnitDesign GetBestUnitDesignForNeededCategory(DepartmentOfDefense departmentOfDefense, ArmyPattern.UnitPatternCategory neededUnitPatternCategory);

	bool IsArmyBlockedInCityUnderSiege(Army army);

	bool IsContinentAcccessible(Empire empire, int regionIndex);

	/// <summary>
	/// Both TryGet region methods report success as a bool and take the caller's list by ref, so
	/// the method may fill it or replace it.
	/// </summary>
	bool TryGetListOfRegionToColonize(Empire empire, float explorationRatioToReach, ref List<Region> listOfRegionToColonize);

	bool TryGetListOfRegionToExplore(Empire empire, float explorationRatioToReach, ref List<Region> listOfRegionToExplore);

	void UpdateAIStrengthBelief(int empireIndex, StaticString unitBodyDefinitionName, float boost);
}
