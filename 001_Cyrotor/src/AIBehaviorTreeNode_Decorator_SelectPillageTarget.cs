using System.Linq;
using System.Xml.Serialization;
using Cyrotor.Unity.AI.BehaviourTree;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// Chooses the nearest point of interest of the world, not pillaged yet, that the army may
/// pillage, for the resources its pillage gives. It fails when there is none.
/// </summary>
public class AIBehaviorTreeNode_Decorator_SelectPillageTarget : AIBehaviorTreeNode_Decorator
{
	[XmlAttribute]
	public string Output_TargetVarName { get; set; }

	protected override State Execute(AIBehaviorTree aiBehaviorTree, params object[] parameters)
	{
		Army army;
		if (base.GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army) != AIArmyMission.AIArmyMissionErrorCode.None)
		{
			return State.Failure;
		}
		IWorldPositionningService worldPositionningService = Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
		PointOfInterest pointOfInterest = worldPositionningService.World.Regions.SelectMany((Region region) => region.PointOfInterests).Where((PointOfInterest match) => !match.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor) && DepartmentOfDefense.CanStartPillage(army, match, true)).OrderBy((PointOfInterest match) => worldPositionningService.GetDistance(army.WorldPosition, match.WorldPosition)).FirstOrDefault();
		if (pointOfInterest == null)
		{
			return State.Failure;
		}
		aiBehaviorTree.Variables[this.Output_TargetVarName] = pointOfInterest;
		return State.Success;
	}
}
