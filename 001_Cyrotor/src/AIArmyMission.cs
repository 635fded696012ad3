using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.AI.BehaviourTree;

/// <summary>
/// What an army does for its commander's mission: it runs its own copy of the behaviour tree
/// named after the mission, whose variables hold the army ($Army), the mission's first parameter
/// ($Target) and the cities that the AI knows of ($Cities).
/// </summary>
public class AIArmyMission
{
	private readonly AIBehaviorTree behaviorTree;

	public AIArmyMission(AIBehaviorTree definition, AICommander commander, Army army, object[] parameters)
	{
		this.behaviorTree = new AIBehaviorTree(commander);
		this.behaviorTree.Load(definition);
		this.behaviorTree.Variables["$Army"] = army;
		if (parameters.Length > 0 && parameters[0] != null)
		{
			this.behaviorTree.Variables["$Target"] = parameters[0];
		}
	}

	public enum AIArmyMissionErrorCode
	{
		None,
		InvalidArmy,
		ArmyLocked
	}

	public AIBehaviorTree AIBehaviorTree
	{
		get
		{
			return this.behaviorTree;
		}
	}

	public bool IsWaitingForOrder
	{
		get
		{
			return this.behaviorTree.IsWaitingForOrder;
		}
	}

	/// <summary>
	/// Gets the army that a tree's variable holds, unless it is locked (in an encounter, say).
	/// </summary>
	public static AIArmyMission.AIArmyMissionErrorCode GetArmyUnlessLocked(AIBehaviorTree aiBehaviorTree, string armyVariableName, out Army army)
	{
		object value;
		aiBehaviorTree.Variables.TryGetValue(armyVariableName, out value);
		army = value as Army;
		if (army == null)
		{
			aiBehaviorTree.LogError("{0} not set", armyVariableName);
			return AIArmyMission.AIArmyMissionErrorCode.InvalidArmy;
		}
		if (army.IsLocked || army.IsInEncounter)
		{
			return AIArmyMission.AIArmyMissionErrorCode.ArmyLocked;
		}
		return AIArmyMission.AIArmyMissionErrorCode.None;
	}

	public bool Initialize()
	{
		return this.behaviorTree.Initialize();
	}

	/// <summary>
	/// Runs the tree, with the cities as the AI knows them now; while an order it gave is
	/// unanswered, the tree waits.
	/// </summary>
	public State Execute()
	{
		if (this.behaviorTree.IsWaitingForOrder)
		{
			return State.Running;
		}
		this.behaviorTree.ErrorCode = 0;
		this.behaviorTree.Variables["$Cities"] = AIScheduler.Services.GetService<IAIDataRepositoryAIHelper>().AIDataGameEntities.OfType<AIData_City>().Select((AIData_City city) => (IWorldPositionable)city.City).ToList();
		return this.behaviorTree.Execute();
	}

	public void Release()
	{
		this.behaviorTree.Variables.Clear();
	}
}
