/*
 * Picks, from a list of positionable targets stored in the behaviour tree's variables, a city of
 * another empire that the hero assignation layer reports as having a spy waiting for visibility.
 * The chosen city is stored under an output variable. Each candidate's assignation score is
 * adjusted by a distance term, and the highest score above zero wins. Any missing input makes the
 * node fail, with ErrorCode 10 set for an unusable list or a missing empire entity or layer.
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

public class AIBehaviorTreeNode_Decorator_SelectCityLookAtToInfiltrate : AIBehaviorTreeNode_Decorator
{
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

	public AIBehaviorTreeNode_Decorator_SelectCityLookAtToInfiltrate()
	{
		// Default horizon, in turns of movement, used to scale the distance term in Execute.
		this.MaximumTurnDistance = 10f;
	}

	protected override Cyrotor.Unity.AI.BehaviourTree.State Execute(AIBehaviorTree aiBehaviorTree, params object[] parameters)
	{
		Army army;
		if (this.GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army) != AIArmyMission.AIArmyMissionErrorCode.None)
		{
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
		AIEntity_Empire entity = aiBehaviorTree.AICommander.AIPlayer.GetEntity<AIEntity_Empire>();
		if (entity == null)
		{
			aiBehaviorTree.ErrorCode = 10;
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		AILayer_HeroAssignation layer = entity.GetLayer<AILayer_HeroAssignation>();
		if (layer == null)
		{
			aiBehaviorTree.ErrorCode = 10;
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		// Starting at zero means a city is chosen only if its boosted score is above zero; on
		// equal scores the earlier list entry is kept.
		float bestScore = 0f;
		float maximumMovement = army.GetPropertyValue(SimulationProperties.MaximumMovement);
		City city = null;
		IWorldPositionningService worldPositionningService = global::Cyrotor.Unity.Framework.Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
		for (int i = 0; i < targets.Count; i++)
		{
			City candidateCity = targets[i] as City;
			if (candidateCity == null || candidateCity.Empire == army.Empire)
			{
				continue;
			}
			if (!layer.IsSpyWaitingForVisibilityOn(candidateCity))
			{
				continue;
			}
			float assignationScore = layer.GetAssignationScore(candidateCity);
			float distance = worldPositionningService.GetDistance(army.WorldPosition, candidateCity.WorldPosition);
			// Turns to reach the city, divided by the horizon, subtracted from 0.5: distance 20,
			// movement 4 and horizon 10 give 5 turns, then 0.5, then a boost of 0; closer cities
			// get a positive boost and farther ones a negative one.
			float distanceBoost = 0.5f - distance / maximumMovement / MaximumTurnDistance;
			assignationScore = AILayer.Boost(assignationScore, distanceBoost * 0.3f);
			if (assignationScore > bestScore)
			{
				bestScore = assignationScore;
				city = candidateCity;
			}
		}
		if (city != null)
		{
			// Overwrites an existing output value or adds the key, so the indexer never meets a
			// missing key.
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
