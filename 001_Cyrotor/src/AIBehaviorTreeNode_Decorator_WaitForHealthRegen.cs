/*
 * Decorator that lets an army's branch continue only once its health ratio exceeds
 * HealthRatioMinimum. Otherwise it fails with one of two error codes, depending on whether the
 * empire's DepartmentOfDefense says the army can be healed at its current position.
 */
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
		if (GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army) != AIArmyMission.AIArmyMissionErrorCode.None)
		{
			return State.Failure;
		}
		float health = army.GetPropertyValue(SimulationProperties.Health);
		float maximumHealth = army.GetPropertyValue(SimulationProperties.MaximumHealth);
		float healthRatio = health / maximumHealth;
		// The test is strictly greater: with the default 0.9, 45 of 50 health gives exactly 0.9
		// and still fails.
		if (healthRatio > HealthRatioMinimum)
		{
			return State.Success;
		}
		DepartmentOfDefense departmentOfDefense = army.Empire.GetAgency<DepartmentOfDefense>();
		if (!departmentOfDefense.CanBeHealedAtWorldPosition(army.WorldPosition))
		{
			aiBehaviorTree.ErrorCode = 2;
			return State.Failure;
		}
		aiBehaviorTree.ErrorCode = 26;
		return State.Failure;
	}
}
