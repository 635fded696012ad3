/*
 * Decorator that succeeds when the tree's variable map contains VarName, or, with NotExists, when
 * it does not. A null or empty VarName fails in both modes.
 */
using System.Xml.Serialization;
using Cyrotor.Unity.AI.BehaviourTree;

public class AIBehaviortreeNode_Decorator_VariableCheck : AIBehaviorTreeNode_Decorator
{
	public enum Operation
	{
		Exists,
		NotExists
	}

	[XmlAttribute]
	public Operation CheckOperation
	{
		get;
		set;
	}

	[XmlAttribute]
	public string VarName
	{
		get;
		set;
	}

	protected override State Execute(AIBehaviorTree behaviorTree, params object[] parameters)
	{
		if (string.IsNullOrEmpty(VarName))
		{
			return State.Failure;
		}
		bool checkPassed = behaviorTree.Variables.ContainsKey(VarName);
		// Exists keeps the lookup result unchanged; only NotExists inverts it.
		switch (CheckOperation)
		{
		case Operation.NotExists:
			checkPassed = !checkPassed;
			break;
		}
		if (checkPassed)
		{
			return State.Success;
		}
		return State.Failure;
	}
}
