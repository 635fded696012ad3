using Cyrotor;

/// <summary>
/// A battle effect that a unit (its initiator) applied to a unit (its target), with the rounds
/// left of its duration.
/// </summary>
public class BattleEffectContext
{
	public BattleEffectContext(BattleEffect battleEffect, BattleSimulationUnit initiator, BattleSimulationUnit target)
	{
		this.BattleEffect = battleEffect;
		this.Initiator = initiator;
		this.Target = target;
		this.ActiveDurationPeriod = new DurationPeriod
		{
			RemainingRound = battleEffect.Duration
		};
	}

	public BattleEffect BattleEffect { get; private set; }

	public StaticString BattleEffectName
	{
		get
		{
			return this.BattleEffect.Name;
		}
	}

	public BattleSimulationUnit Initiator { get; private set; }

	public BattleSimulationUnit Target { get; private set; }

	public DurationPeriod ActiveDurationPeriod { get; private set; }

	public BattleEffectUpdateInstruction CreateBattleEffectUpdateInstruction()
	{
		return new BattleEffectUpdateInstruction(this.Initiator.Unit.GUID, this.Target.Unit.GUID, this.BattleEffectName, this.ActiveDurationPeriod.RemainingRound, this.BattleEffect.IsCumulable);
	}

	/// <summary>
	/// The rounds for which an effect is active.
	/// </summary>
	public class DurationPeriod
	{
		public int RemainingRound { get; set; }
	}
}
