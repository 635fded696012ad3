using System.Linq;
using System.Xml.Serialization;
using Cyrotor.Unity.AI.BehaviourTree;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// The army explores its zone: the tile it stands on is explored; the nearest tile of the zone
/// not yet explored, where the army may stop, is its target. It fails once the zone is explored.
/// </summary>
public class AIBehaviorTreeNode_Decorator_SelectExplorationTarget : AIBehaviorTreeNode_Decorator
{
	[XmlAttribute]
	public string Output_TargetVarName { get; set; }

	[XmlAttribute]
	public string ZoneVarName { get; set; }

	protected override State Execute(AIBehaviorTree aiBehaviorTree, params object[] parameters)
	{
		Army army;
		if (base.GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army) != AIArmyMission.AIArmyMissionErrorCode.None)
		{
			return State.Failure;
		}
		object value;
		aiBehaviorTree.Variables.TryGetValue(this.ZoneVarName, out value);
		MantaZone zone = value as MantaZone;
		if (zone == null)
		{
			aiBehaviorTree.ErrorCode = 10;
			return State.Failure;
		}
		zone.ExploredPositions.Add(army.WorldPosition);
		IGame game = Services.GetService<IGameService>().Game;
		IWorldPositionningService worldPositionningService = game.Services.GetService<IWorldPositionningService>();
		IPathfindingService pathfindingService = game.Services.GetService<IPathfindingService>();
		WorldPosition[] targets = zone.Region.WorldPositions.Where((WorldPosition position) => !zone.ExploredPositions.Contains(position) && pathfindingService.IsTileStopable(position, army, PathfindingFlags.None, null)).OrderBy((WorldPosition position) => worldPositionningService.GetDistance(army.WorldPosition, position)).ToArray();
		if (targets.Length == 0)
		{
			return State.Failure;
		}
		aiBehaviorTree.Variables[this.Output_TargetVarName] = targets[0];
		return State.Success;
	}
}
