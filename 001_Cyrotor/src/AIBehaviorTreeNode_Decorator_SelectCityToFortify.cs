/*
 * Chooses a city of the army's own empire to fortify from a target list in the behaviour tree's
 * variables, and writes the winner to an output variable. Initialize must run first: it looks up
 * the fortify army action, whose cost Execute checks against the army's remaining action points
 * before scanning targets. Each city whose defense is at least a fifth of its maximum is scored by
 * its defense ratio plus a distance term. The highest score above zero is kept.
 */
using Cyrotor;
using Cyrotor.Unity.AI;
using Cyrotor.Unity.AI.BehaviourTree;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class AIBehaviorTreeNode_Decorator_SelectCityToFortify : AIBehaviorTreeNode_Decorator
{
	private ArmyAction_Fortify armyActionFortify;

	[XmlAttribute]
	public float MaximumTurnDistance
	{
		get;
		set;
	}

	[XmlAttribute]
	public string Output_TargetVarName
	{
		get;
		set;
	}

	[XmlAttribute]
	public string TargetListVarName
	{
		get;
		set;
	}

	public AIBehaviorTreeNode_Decorator_SelectCityToFortify()
	{
		this.MaximumTurnDistance = 10f;
	}

	/// <summary>
	/// Caches the fortify action by its database key; if the key is absent or the entry is of
	/// another type, the field stays null and every Execute returns Failure.
	/// </summary>
	public override bool Initialize(BehaviourTree behaviourTree)
	{
		ArmyAction armyAction;
		IDatabase<ArmyAction> database = Cyrotor.Unity.Framework.Databases.GetDatabase<ArmyAction>(false);
		if (database.TryGetValue("ArmyActionFortify", out armyAction))
		{
			this.armyActionFortify = (armyAction as ArmyAction_Fortify);
		}
		return base.Initialize(behaviourTree);
	}

	protected override Cyrotor.Unity.AI.BehaviourTree.State Execute(AIBehaviorTree aiBehaviorTree, params object[] parameters)
	{
		if (this.armyActionFortify == null)
		{
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		Army army;
		if (this.GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army) != AIArmyMission.AIArmyMissionErrorCode.None)
		{
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		float maximumActionPoints = army.GetPropertyValue(SimulationProperties.MaximumNumberOfActionPoints);
		float actionPointsSpent = army.GetPropertyValue(SimulationProperties.ActionPointsSpent);
		float costInActionPoints = this.armyActionFortify.GetCostInActionPoints();
		// Needs action points left for the fortify cost, as the army action does. Maximum 3, spent
		// 2 and cost 2 give 3 < 4, so the node fails with ErrorCode 33.
		if (maximumActionPoints < actionPointsSpent + costInActionPoints)
		{
			aiBehaviorTree.ErrorCode = 33;
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		if (!aiBehaviorTree.Variables.ContainsKey(TargetListVarName))
		{
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		List<IWorldPositionable> targets = aiBehaviorTree.Variables[TargetListVarName] as List<IWorldPositionable>;
		if (targets == null)
		{
			aiBehaviorTree.ErrorCode = 10;
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		if (targets.Count == 0)
		{
			aiBehaviorTree.ErrorCode = 10;
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		// A city needs a boosted score above zero to be picked; on equal scores the earlier entry
		// is kept.
		float bestScore = 0f;
		float maximumMovement = army.GetPropertyValue(SimulationProperties.MaximumMovement);
		City city = null;
		IWorldPositionningService worldPositionningService = global::Cyrotor.Unity.Framework.Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
		for (int i = 0; i < targets.Count; i++)
		{
			City candidateCity = targets[i] as City;
			if (candidateCity == null || candidateCity.Empire != army.Empire)
			{
				continue;
			}
			float cityDefensePoint = candidateCity.GetPropertyValue(SimulationProperties.CityDefensePoint);
			float maximumCityDefensePoint = candidateCity.GetPropertyValue(SimulationProperties.MaximumCityDefensePoint);
			// Cities below 20 percent of maximum defense are skipped: defense 15 of 100 is under
			// the threshold and is dropped, while 50 of 100 passes with a base score of 0.5.
			if (cityDefensePoint < maximumCityDefensePoint * 0.2f)
			{
				continue;
			}
			float score = cityDefensePoint / maximumCityDefensePoint;
			float distance = worldPositionningService.GetDistance(army.WorldPosition, candidateCity.WorldPosition);
			// The boost is 0.5 minus the turns to reach the city over MaximumTurnDistance, scaled
			// by 0.3 before boosting; a city 5 turns away with a horizon of 10 gets no boost.
			float distanceBoost = 0.5f - distance / maximumMovement / MaximumTurnDistance;
			score = AILayer.Boost(score, distanceBoost * 0.3f);
			if (score > bestScore)
			{
				bestScore = score;
				city = candidateCity;
			}
		}
		if (city != null)
		{
			// Replaces or adds the output entry so later nodes can read the chosen city under that
			// name.
			if (aiBehaviorTree.Variables.ContainsKey(Output_TargetVarName))
			{
				aiBehaviorTree.Variables[Output_TargetVarName] = city;
			}
			else
			{
				aiBehaviorTree.Variables.Add(Output_TargetVarName, city);
			}
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Success;
		}
		return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
	}
}
