/*
 * Resolves the army through AIArmyMission.GetArmyUnlessLocked and the target from the tree
 * variable named by TargetVarName, then measures with the world positioning service. Candidate
 * tiles are filtered by the pathfinding service and ranked by distance from the army. The order
 * goes through AIBehaviorTree.PostOrder, which gives one go-to order per tree per turn at most.
 */
using System.Linq;
using System.Xml.Serialization;
using Cyrotor.Unity.AI.BehaviourTree;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// Takes the army within a distance of its target (a tile, or what stands on one): it succeeds
/// there; else it orders the army to the nearest tile it may stop on within that distance, and
/// runs while the army is on its way.
/// </summary>
public class AIBehaviorTreeNode_Action_MoveTo : BehaviourTreeNode
{
	[XmlAttribute]
	public int MaximumDistance { get; set; }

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
		// A missing variable or a value that is neither a WorldPosition nor an IWorldPositionable
		// gives WorldPosition.Invalid, so the node fails with error code 10.
		WorldPosition targetPosition = (target is WorldPosition) ? (WorldPosition)target : ((target is IWorldPositionable) ? ((IWorldPositionable)target).WorldPosition : WorldPosition.Invalid);
		if (!targetPosition.IsValid)
		{
			aiBehaviorTree.ErrorCode = 10;
			return State.Failure;
		}
		IGame game = Services.GetService<IGameService>().Game;
		IWorldPositionningService worldPositionningService = game.Services.GetService<IWorldPositionningService>();
		if (worldPositionningService.GetDistance(army.WorldPosition, targetPosition) <= this.MaximumDistance)
		{
			return State.Success;
		}
		IPathfindingService pathfindingService = game.Services.GetService<IPathfindingService>();
		WorldPosition[] destinations = new WorldPosition[] { targetPosition };
		// With a MaximumDistance above zero, the target's neighbours one tile away in each
		// orientation join the target tile as candidates; with zero, only the target tile counts.
		if (this.MaximumDistance > 0)
		{
			destinations = destinations.Concat(Enumerable.Range(0, (int)WorldOrientation.Count).Select((int orientation) => worldPositionningService.GetNeighbourTile(targetPosition, (WorldOrientation)orientation, 1))).ToArray();
		}
		// Invalid tiles and tiles the army cannot stop on are dropped, and the nearest one left
		// wins; if none is left, DefaultIfEmpty gives Invalid.
		WorldPosition destination = destinations.Where((WorldPosition position) => position.IsValid && pathfindingService.IsTileStopable(position, army, PathfindingFlags.None, null)).OrderBy((WorldPosition position) => worldPositionningService.GetDistance(army.WorldPosition, position)).DefaultIfEmpty(WorldPosition.Invalid).First();
		if (!destination.IsValid)
		{
			aiBehaviorTree.ErrorCode = 10;
			return State.Failure;
		}
		// A pending instruction taking this army to this destination means the move is already
		// under way, so no new order is posted.
		bool underWay = army.Empire.GetAgency<DepartmentOfTransportation>().ArmiesWithPendingGoToInstructions.Any((ArmyGoToInstruction instruction) => instruction.ArmyGUID == army.GUID && instruction.Order.Destination == destination);
		if (!underWay)
		{
			aiBehaviorTree.PostOrder(new OrderGoTo(army.Empire.Index, army.GUID, destination));
		}
		// The node runs even when PostOrder refuses the order because one of its kind was given
		// this turn.
		return State.Running;
	}
}
