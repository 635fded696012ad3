using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;

/// <summary>
/// How a contender's units pick whom to hit among the living units of the other side: the
/// closest, or the weakest (the one with the least health). Equal targets are drawn at random.
/// </summary>
public class BattleTargetingStrategy : IBattleTargeting
{
	public static readonly StaticString Closest = new StaticString("BattleTargetingStrategyClosest");

	public static readonly StaticString Weakest = new StaticString("BattleTargetingStrategyWeakest");

	private BattleTargetingStrategy(StaticString name)
	{
		this.Name = name;
	}

	public StaticString Name { get; private set; }

	public static bool TryGetValue(StaticString name, out BattleTargetingStrategy battleTargetingStrategy)
	{
		battleTargetingStrategy = (name == BattleTargetingStrategy.Closest || name == BattleTargetingStrategy.Weakest) ? new BattleTargetingStrategy(name) : null;
		return battleTargetingStrategy != null;
	}

	/// <summary>
	/// The place of the unit's target, or the invalid position when the other side has no unit
	/// left.
	/// </summary>
	public WorldPosition ComputeTarget(BattleSimulationUnit unit, BattleSimulation battleSimulation, Cyrotor.Utilities.Random random)
	{
		Func<BattleSimulationUnit, float> score = (BattleSimulationUnit target) => target.Health;
		if (this.Name == BattleTargetingStrategy.Closest)
		{
			score = (BattleSimulationUnit target) => battleSimulation.WorldPositionningService.GetDistance(unit.Position, target.Position);
		}
		List<BattleSimulationUnit> targets = battleSimulation.BattleSimulationUnits.Where((BattleSimulationUnit target) => target.IsAlive && target.Group != unit.Group).ToList();
		if (targets.Count == 0)
		{
			return WorldPosition.Invalid;
		}
		float best = targets.Min(score);
		targets.RemoveAll((BattleSimulationUnit target) => score(target) > best);
		return targets[random.Next(targets.Count)].Position;
	}
}
