/*
 * Behaviour-tree decorator that succeeds only when the tree variable named by TargetVarName holds
 * a City, Village or Army matching TargetTypeCheck. Before looking at the target, it requires that
 * GetArmyUnlessLocked return the army from "$Army" without an error code.
 */
using System.Xml.Serialization;
using Cyrotor.Unity.AI.BehaviourTree;

public class AIBehaviorTreeNode_Decorator_TargetTypeCheck : AIBehaviorTreeNode_Decorator
{
	public enum TargetsType
	{
		City,
		Village,
		Army
	}

	[XmlAttribute]
	public TargetsType TargetTypeCheck
	{
		get;
		set;
	}

	[XmlAttribute]
	public string TargetVarName
	{
		get;
		set;
	}

	protected override State Execute(AIBehaviorTree aiBehaviorTree, params object[] parameters)
	{
		Army army;
		AIArmyMission.AIArmyMissionErrorCode armyUnlessLocked = GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army);
		if (armyUnlessLocked != 0)
		{
			return State.Failure;
		}
		if (!aiBehaviorTree.Variables.ContainsKey(TargetVarName))
		{
			aiBehaviorTree.LogError("$Target not set");
			return State.Failure;
		}
		// A value that is not an IWorldPositionable also becomes null here, so it fails with error
		// code 10, the same as a null entry.
		IWorldPositionable worldPositionable = aiBehaviorTree.Variables[TargetVarName] as IWorldPositionable;
		if (worldPositionable == null)
		{
			aiBehaviorTree.ErrorCode = 10;
			return State.Failure;
		}
		// Types are tested as City, then Village, then Army; a target whose type differs from the
		// configured kind falls through to Failure.
		if (worldPositionable is City)
		{
			if (TargetTypeCheck == TargetsType.City)
			{
				return State.Success;
			}
		}
		else if (worldPositionable is Village)
		{
			if (TargetTypeCheck == TargetsType.Village)
			{
				return State.Success;
			}
		}
		else if (worldPositionable is Army && TargetTypeCheck == TargetsType.Army)
		{
			return State.Success;
		}
		return State.Failure;
	}
}
