using UnityEngine;

/// <summary>
/// Weighs a detour that an army may make on its way to its main target.
/// </summary>
public static class AIBehaviorTreeNode_Decorator_EvaluateOpportunity
{
	/// <summary>
	/// Counts, by the distances alone, the turns the army takes to its main target directly and
	/// by the detour; the detour is worth checking when it is nearer to the army than the target.
	/// </summary>
	public static bool IsDetourWorthCheckingFast(IWorldPositionningService worldPositionningService, Army army, WorldPosition detourPosition, WorldPosition mainTargetPosition, out int directTurns, out int detourTurns)
	{
		float movement = Mathf.Max(1f, army.GetPropertyValue(SimulationProperties.MaximumMovement));
		int detourDistance = worldPositionningService.GetDistance(army.WorldPosition, detourPosition);
		int mainDistance = worldPositionningService.GetDistance(army.WorldPosition, mainTargetPosition);
		directTurns = Mathf.CeilToInt((float)mainDistance / movement);
		detourTurns = Mathf.CeilToInt((float)(detourDistance + worldPositionningService.GetDistance(detourPosition, mainTargetPosition)) / movement);
		return detourDistance < mainDistance;
	}
}
