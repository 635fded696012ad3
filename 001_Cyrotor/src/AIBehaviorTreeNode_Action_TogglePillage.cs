using System.Xml.Serialization;
using Cyrotor.Unity.AI.BehaviourTree;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Pillages the target point of interest with the army: it runs while the army pillages it, over
/// turns, and succeeds once the point of interest is pillaged.
/// </summary>
public class AIBehaviorTreeNode_Action_TogglePillage : BehaviourTreeNode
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
		PointOfInterest pointOfInterest = target as PointOfInterest;
		if (pointOfInterest == null)
		{
			aiBehaviorTree.ErrorCode = 10;
			return State.Failure;
		}
		if (army.PillageTarget == pointOfInterest.GUID)
		{
			return State.Running;
		}
		if (pointOfInterest.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor))
		{
			return State.Success;
		}
		aiBehaviorTree.PostOrder(new OrderTogglePillage(army.Empire.Index, army.GUID, true, pointOfInterest.GUID));
		return State.Running;
	}
}
