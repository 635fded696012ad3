/*
 * Sets an army's specialty needs. Only slots 2 and 3 get a value, starting from the priority its
 * commander gives its mission and then boosted by the army's power and unit count relative to the
 * largest in its empire. Settler armies, and naval armies before any ship technology is
 * researched, get GarrisonHeroNeed -1 and no further needs.
 */
using Cyrotor;

public class AssignationData_Army : AssignationData
{
	public AssignationData_Army(AIData_Army armyData) : base(armyData.Army)
	{
		this.armyData = armyData;
		this.defense = this.armyData.Army.Empire.GetAgency<DepartmentOfDefense>();
	}

	public override void ComputeSpecialtyNeed()
	{
		base.ComputeSpecialtyNeed();
		base.GarrisonSpecialtyNeed[0] = 0f;
		base.GarrisonSpecialtyNeed[1] = 0f;
		base.GarrisonSpecialtyNeed[4] = 0f;
		if (this.armyData.Army.IsSettler)
		{
			base.GarrisonHeroNeed = -1f;
			return;
		}
		if (this.armyData.Army.IsNaval)
		{
			DepartmentOfScience departmentOfScience = this.armyData.Army.Empire.GetAgency<DepartmentOfScience>();
			if (!departmentOfScience.HaveResearchedShipTechnology())
			{
				base.GarrisonHeroNeed = -1f;
			}
			return;
		}
		float militaryNeed = 0f;
		// An army under a None-category commander, or under a regroup commander's non-master
		// mission, returns here with every need left at 0.
		if (this.armyData.CommanderMission != null && this.armyData.CommanderMission.Commander != null)
		{
			militaryNeed = this.armyData.CommanderMission.Commander.GetPriority(this.armyData.CommanderMission);
			if (this.armyData.CommanderMission.Commander.Category == AICommanderMissionDefinition.AICommanderCategory.None)
			{
				return;
			}
			if (this.armyData.CommanderMission.Commander.Category == AICommanderMissionDefinition.AICommanderCategory.Regroup)
			{
				AICommander_RegroupArmies aicommander_RegroupArmies = this.armyData.CommanderMission.Commander as AICommander_RegroupArmies;
				if (aicommander_RegroupArmies != null && aicommander_RegroupArmies.MasterMission != this.armyData.CommanderMission)
				{
					return;
				}
			}
		}
		// A missing mission or a zero priority becomes 0.001 before the boosts are applied.
		if (militaryNeed == 0f)
		{
			militaryNeed = 0.001f;
		}
		// These maxima over all the empire's armies normalize this army's own figures below.
		float maximumUnitCount = 0f;
		float maximumMilitaryPower = 0f;
		for (int i = 0; i < this.defense.Armies.Count; i++)
		{
			int unitCount = this.defense.Armies[i].StandardUnits.Count;
			if ((float)unitCount > maximumUnitCount)
			{
				maximumUnitCount = (float)unitCount;
			}
			float militaryPower = this.defense.Armies[i].GetPropertyValue(SimulationProperties.MilitaryPower);
			if (militaryPower > maximumMilitaryPower)
			{
				maximumMilitaryPower = militaryPower;
			}
		}
		int armyUnitCount = this.armyData.Army.StandardUnits.Count;
		float armyMilitaryPower = this.armyData.Army.GetPropertyValue(SimulationProperties.MilitaryPower);
		// An army with no units skips both boosts. Example: power 30 against a maximum of 60
		// boosts by 0.25, and 4 units against a maximum of 8 boosts by another 0.25.
		if (armyUnitCount > 0)
		{
			if (maximumMilitaryPower > 0f)
			{
				militaryNeed = AILayer.Boost(militaryNeed, armyMilitaryPower / maximumMilitaryPower * 0.5f);
			}
			militaryNeed = AILayer.Boost(militaryNeed, (float)armyUnitCount / maximumUnitCount * 0.5f);
		}
		// Both military slots get the same value. Slots 0, 1 and 4 stay 0.
		base.GarrisonSpecialtyNeed[3] = militaryNeed;
		base.GarrisonSpecialtyNeed[2] = militaryNeed;
	}

	private AIData_Army armyData;

	private DepartmentOfDefense defense;
}
