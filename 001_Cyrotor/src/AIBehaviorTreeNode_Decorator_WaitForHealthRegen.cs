using System.Xml.Serialization;
using Cyrotor.Unity.AI.BehaviourTree;

public class AIBehaviorTreeNode_Decorator_WaitForHealthRegen : AIBehaviorTreeNode_Decorator
{
	[XmlAttribute]
	public float HealthRatioMinimum
	{
		get;
		set;
	}

	public AIBehaviorTreeNode_Decorator_WaitForHealthRegen()
		: base()
	{
		HealthRatioMinimum = 0.9f;
	}

	protected override State Execute(AIBehaviorTree aiBehaviorTree, params object[] parameters)
	{
		Army army;
		AIArmyMission.AIArmyMissionErrorCode armyUnlessLocked = GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army);
		if (armyUnlessLocked != 0)
		{
			return State.Failure;
		}
		float propertyValue = army.GetPropertyValue(SimulationProperties.Health);
		float propertyValue2 = army.GetPropertyValue(SimulationProperties.MaximumHealth);
		// The ratio must be strictly above the minimum: with the default 0.9, 90 of 100 health
		// still fails.
		float num = propertyValue / propertyValue2;
		if (num > HealthRatioMinimum)
		{
			return State.Success;
		}
		// Below the threshold the node always fails. ErrorCode is 2 when the army cannot be healed
		// here and 26 when it can.
		DepartmentOfDefense agency = army.Empire.GetAgency<DepartmentOfDefense>();
		if (!agency.CanBeHealedAtWorldPosition(army.WorldPosition))
		{
			aiBehaviorTree.ErrorCode = 2;
			return State.Failure;
		}
		aiBehaviorTree.ErrorCode = 26;
		return State.Failure;
	}
}
