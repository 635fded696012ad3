using System.Xml.Serialization;
using Cyrotor.Unity.AI.BehaviourTree;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Tames the target kaiju with the army: it succeeds once the army's empire holds the kaiju, fails
/// if another empire does, and runs while the order is on its way.
/// </summary>
public class AIBehaviorTreeNode_Action_TameKaiju : BehaviourTreeNode
{
	[XmlAttribute]
	public string TargetVarName { get; set; }

	public override State Execute(BehaviourTree behaviourTree, params object[] parameters)
	{
		AIBehaviorTree aiBehaviorTree = (AIBehaviorTree)behaviourTree;
		Army army;
		if (AIArmyMission.GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army) != AIArmyMission.AIArmyMissionErrorCode.None)
		{
			return State.Failure;
		}
		object target;
		aiBehaviorTree.Variables.TryGetValue(this.TargetVarName, out target);
		Kaiju kaiju = target as Kaiju;
		if (kaiju == null)
		{
			aiBehaviorTree.ErrorCode = 10;
			return State.Failure;
		}
		if (kaiju.IsTamed())
		{
			return (kaiju.Empire == army.Empire) ? State.Success : State.Failure;
		}
		aiBehaviorTree.PostOrder(new OrderTameKaiju(army.Empire.Index, kaiju, army));
		return State.Running;
	}
}
