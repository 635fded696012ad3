using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// Goes after the wild kaijus: for each one, it posts on the blackboard a request to attack and
/// tame it, whose interest is the empire's motivation (how strong its strongest army is against
/// the kaiju: twice as strong is full motivation) times the opportunity (how near that army is:
/// a half when it can reach the kaiju in a turn). Once the interest reaches a quarter, a commander
/// goes after the kaiju, and the request is being obtained while the commander's army is on it.
/// </summary>
public class AILayer_KaijuAdquisition : AILayer
{
	private const float MinimumInterest = 0.25f;

	public override void EvaluateNeeds()
	{
		AIEntity_Empire entity = (AIEntity_Empire)base.AIEntity;
		Empire empire = entity.AIPlayer.Empire;
		Blackboard blackboard = entity.AIPlayer.Blackboard;
		IWorldPositionningService worldPositionningService = Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
		foreach (Kaiju kaiju in ((Game)Services.GetService<IGameService>().Game).Empires.OfType<KaijuEmpire>().Select((KaijuEmpire kaijuEmpire) => kaijuEmpire.GetAgency<KaijuCouncil>().Kaiju).Where((Kaiju match) => match != null))
		{
			EvaluableMessage_AttackAndTameKaiju message = blackboard.FindFirst<EvaluableMessage_AttackAndTameKaiju>(BlackboardLayerID.Empire, (EvaluableMessage_AttackAndTameKaiju match) => match.KaijuGUID == kaiju.GUID);
			Army army = empire.GetAgency<DepartmentOfDefense>().Armies.OrderByDescending((Army match) => match.GetPropertyValue(SimulationProperties.MilitaryPower)).FirstOrDefault();
			if (kaiju.IsTamed() || army == null)
			{
				continue;
			}
			if (message == null)
			{
				message = new EvaluableMessage_AttackAndTameKaiju(kaiju.Region.Index, kaiju.GUID);
				blackboard.AddMessage(message);
			}
			float kaijuPower = kaiju.GetActiveTroops().Units.Sum((Unit unit) => unit.GetPropertyValue(SimulationProperties.MilitaryPower));
			float turns = Mathf.Ceil((float)worldPositionningService.GetDistance(army.WorldPosition, kaiju.WorldPosition) / army.GetPropertyValue(SimulationProperties.MaximumMovement));
			message.Refresh();
			message.SetInterest(Mathf.Clamp01(army.GetPropertyValue(SimulationProperties.MilitaryPower) / (2f * kaijuPower)), 1f / (1f + turns));
			AICommander_KaijuAdquisition commander = entity.Commanders.OfType<AICommander_KaijuAdquisition>().FirstOrDefault((AICommander_KaijuAdquisition match) => match.Kaiju == kaiju);
			if (commander == null && message.Interest >= AILayer_KaijuAdquisition.MinimumInterest)
			{
				entity.AddCommander(new AICommander_KaijuAdquisition(kaiju));
			}
			else if (commander != null && message.EvaluationState == EvaluableMessage.EvaluableMessageState.Pending)
			{
				AICommanderMission mission = commander.Missions.FirstOrDefault((AICommanderMission match) => match.AIDataArmyGUID.IsValid);
				if (mission != null)
				{
					message.SetBeingObtained(mission.AIDataArmyGUID);
				}
			}
		}
	}
}
