using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// A mission that requests its army: among the empire's armies that serve no mission and can
/// reach the mission's target in the time it gives, the strongest when it asks for the most
/// power, else the nearest that has the power it needs.
/// </summary>
public abstract class AICommanderMissionWithRequestArmy : AICommanderMission
{
	public abstract WorldPosition GetTargetPositionForTheArmy();

	protected abstract void GetNeededArmyPower(out float minMilitaryPower, out bool isMaxPower, out bool perUnitTest);

	/// <summary>
	/// Gets the number of turns in which the army must be able to reach the target.
	/// </summary>
	protected abstract int GetNeededAvailabilityTime();

	protected override void Initializing()
	{
		if (base.AIDataArmyGUID == GameEntityGUID.Zero)
		{
			this.RequestArmy();
		}
		base.Initializing();
	}

	private void RequestArmy()
	{
		float minMilitaryPower;
		bool isMaxPower;
		bool perUnitTest;
		this.GetNeededArmyPower(out minMilitaryPower, out isMaxPower, out perUnitTest);
		WorldPosition target = this.GetTargetPositionForTheArmy();
		int availabilityTime = this.GetNeededAvailabilityTime();
		IWorldPositionningService worldPositionningService = Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
		AIData_Army[] candidates = base.aiDataRepository.AIDataGameEntities.OfType<AIData_Army>().Where((AIData_Army armyData) => armyData.IsFree && armyData.Army.Empire == base.Commander.Empire && armyData.Army.StandardUnits.Count > 0 && Mathf.Ceil((float)worldPositionningService.GetDistance(armyData.Army.WorldPosition, target) / armyData.Army.GetPropertyValue(SimulationProperties.MaximumMovement)) <= (float)availabilityTime).ToArray();
		AIData_Army chosen;
		if (isMaxPower)
		{
			chosen = candidates.OrderByDescending((AIData_Army armyData) => armyData.Army.GetPropertyValue(SimulationProperties.MilitaryPower)).FirstOrDefault();
		}
		else
		{
			chosen = candidates.Where((AIData_Army armyData) => armyData.Army.GetPropertyValue(SimulationProperties.MilitaryPower) / (perUnitTest ? (float)armyData.Army.StandardUnits.Count : 1f) >= minMilitaryPower).OrderBy((AIData_Army armyData) => worldPositionningService.GetDistance(armyData.Army.WorldPosition, target)).FirstOrDefault();
		}
		if (chosen != null)
		{
			base.AIDataArmyGUID = chosen.GUID;
		}
	}
}
