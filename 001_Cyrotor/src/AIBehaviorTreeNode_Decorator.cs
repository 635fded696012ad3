using Cyrotor.Unity.AI.BehaviourTree;

/// <summary>
/// A node of an army mission's tree that checks or selects: it succeeds or fails for the tree it
/// runs for, and may write the tree's variables.
/// </summary>
public abstract class AIBehaviorTreeNode_Decorator : BehaviourTreeNode
{
	public override State Execute(BehaviourTree behaviourTree, params object[] parameters)
	{
		return this.Execute((AIBehaviorTree)behaviourTree, parameters);
	}

	protected abstract State Execute(AIBehaviorTree aiBehaviorTree, params object[] parameters);

	protected AIArmyMission.AIArmyMissionErrorCode GetArmyUnlessLocked(AIBehaviorTree aiBehaviorTree, string armyVariableName, out Army army)
	{
		return AIArmyMission.GetArmyUnlessLocked(aiBehaviorTree, armyVariableName, out army);
	}
}
