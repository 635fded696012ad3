using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using UnityEngine;

/// <summary>
/// A battle as the server fights it. Its units stand on the tiles of its zone, each side's
/// nearest to its garrison. Round after round, the battle actions that the contenders chose
/// begin; each living unit, the attacker's first, hits the target that its contender's
/// targeting strategy picks, by its attack and the target's defence; then the effects and the
/// battle actions wear on. The battle is over when a side has no unit left or the rounds run out.
/// </summary>
public class BattleSimulation
{
	public const int MaximumNumberOfRounds = 10;

	private readonly Dictionary<GameEntityGUID, int> contenderGroups = new Dictionary<GameEntityGUID, int>();

	private readonly Dictionary<GameEntityGUID, IBattleTargeting> targetingStrategies = new Dictionary<GameEntityGUID, IBattleTargeting>();

	private readonly Cyrotor.Utilities.Random random;

	private int nextStateID;

	/// <summary>
	/// The first garrison attacks, the others defend.
	/// </summary>
	public BattleSimulation(GameEntityGUID encounterGUID, IBattleZone battleZone, IWorldPositionningService worldPositionningService, IList<IGarrison> garrisons)
	{
		this.BattleZone = battleZone;
		this.WorldPositionningService = worldPositionningService;
		this.BattleSimulationUnits = new List<BattleSimulationUnit>();
		this.random = new Cyrotor.Utilities.Random((int)(ulong)encounterGUID);
		List<WorldPosition> positions = battleZone.GetWorldPositions().ToList();
		// The defenders take their tiles first, on the ground they hold; the attacker's units come
		// first in the list, as they hit first.
		for (int index = garrisons.Count - 1; index >= 0; index--)
		{
			IGarrison garrison = garrisons[index];
			this.contenderGroups.Add(garrison.GUID, (index == 0) ? 0 : 1);
			BattleTargetingStrategy battleTargetingStrategy;
			BattleTargetingStrategy.TryGetValue(BattleTargetingStrategy.Closest, out battleTargetingStrategy);
			this.targetingStrategies.Add(garrison.GUID, battleTargetingStrategy);
			IWorldPositionable worldPositionable = garrison as IWorldPositionable;
			WorldPosition origin = (worldPositionable != null) ? worldPositionable.WorldPosition : battleZone.CenterWorldPosition;
			List<BattleSimulationUnit> units = garrison.Units.Select((Unit unit) => new BattleSimulationUnit(unit, garrison.GUID, this.contenderGroups[garrison.GUID])).ToList();
			foreach (BattleSimulationUnit unit in units)
			{
				unit.Position = positions.OrderBy((WorldPosition position) => worldPositionningService.GetDistance(origin, position)).FirstOrDefault(WorldPosition.Invalid);
				positions.Remove(unit.Position);
			}
			this.BattleSimulationUnits.InsertRange(0, units);
		}
	}

	public IBattleZone BattleZone { get; private set; }

	public IWorldPositionningService WorldPositionningService { get; private set; }

	public List<BattleSimulationUnit> BattleSimulationUnits { get; private set; }

	public int Round { get; private set; }

	public bool IsOver
	{
		get
		{
			return this.Round >= BattleSimulation.MaximumNumberOfRounds || !this.HasUnitLeft(0) || !this.HasUnitLeft(1);
		}
	}

	public BattleSimulationUnit GetBattleUnit(GameEntityGUID unitGUID)
	{
		return this.BattleSimulationUnits.FirstOrDefault((BattleSimulationUnit unit) => unit.Unit.GUID == unitGUID);
	}

	/// <summary>
	/// A contender's victory or defeat (a side left alone wins), a draw (when the rounds ran out,
	/// or no side is left), or the battle still in progress.
	/// </summary>
	public EncounterResult GetEncounterResult(GameEntityGUID contenderGUID)
	{
		int group;
		if (!this.contenderGroups.TryGetValue(contenderGUID, out group))
		{
			return EncounterResult.NotAContender;
		}
		if (!this.IsOver)
		{
			return EncounterResult.BattleIsStillInProgress;
		}
		if (this.HasUnitLeft(group) == this.HasUnitLeft(1 - group))
		{
			return EncounterResult.Draw;
		}
		return this.HasUnitLeft(group) ? EncounterResult.Victory : EncounterResult.Defeat;
	}

	public bool SetTargetingStrategy(GameEntityGUID contenderGUID, StaticString name)
	{
		BattleTargetingStrategy battleTargetingStrategy;
		if (!this.targetingStrategies.ContainsKey(contenderGUID) || !BattleTargetingStrategy.TryGetValue(name, out battleTargetingStrategy))
		{
			return false;
		}
		this.targetingStrategies[contenderGUID] = battleTargetingStrategy;
		return true;
	}

	/// <summary>
	/// A contender chooses a battle action: those of its units that hold it and may use it (they
	/// live, or the action allows the dead) and whose action is available will use it at the next
	/// round.
	/// </summary>
	public bool SelectBattleAction(GameEntityGUID contenderGUID, StaticString battleActionName)
	{
		BattleSimulationUnit[] users = this.BattleSimulationUnits.Where((BattleSimulationUnit unit) => unit.ContenderGUID == contenderGUID && unit.BattleAction != null && unit.BattleAction.Name == battleActionName && unit.BattleActionState == BattleAction.State.Available && (unit.IsAlive || unit.BattleAction.CanBeAppliedByDeadUnit)).ToArray();
		foreach (BattleSimulationUnit unit in users)
		{
			unit.BattleActionState = BattleAction.State.Selected;
		}
		return users.Length > 0;
	}

	/// <summary>
	/// Fights a round; gives the states of the units in it, in the order they happened.
	/// </summary>
	public List<BattleUnitState> ExecuteRound()
	{
		this.Round++;
		List<BattleUnitState> states = new List<BattleUnitState>();
		foreach (BattleSimulationUnit unit in this.BattleSimulationUnits.Where((BattleSimulationUnit unit) => unit.BattleActionState == BattleAction.State.Selected).ToArray())
		{
			this.BeginBattleAction(unit, states);
		}
		foreach (BattleSimulationUnit unit in this.BattleSimulationUnits)
		{
			if (unit.IsAlive)
			{
				this.Hit(unit, states);
			}
		}
		foreach (BattleSimulationUnit unit in this.BattleSimulationUnits)
		{
			this.EndRound(unit, states);
		}
		return states;
	}

	private bool HasUnitLeft(int group)
	{
		return this.BattleSimulationUnits.Any((BattleSimulationUnit unit) => unit.Group == group && unit.IsAlive);
	}

	private BattleUnitState CreateState(BattleSimulationUnit unit, List<BattleUnitState> states)
	{
		BattleUnitState state = new BattleUnitState(this.nextStateID++, unit);
		states.Add(state);
		return state;
	}

	/// <summary>
	/// The unit hits its target: the damage is its attack, times the share of its attack in its
	/// attack and the target's defence, at most the target's health.
	/// </summary>
	private void Hit(BattleSimulationUnit unit, List<BattleUnitState> states)
	{
		WorldPosition targetPosition = this.targetingStrategies[unit.ContenderGUID].ComputeTarget(unit, this, this.random);
		BattleSimulationUnit target = this.BattleSimulationUnits.FirstOrDefault((BattleSimulationUnit match) => match.IsAlive && match.Group != unit.Group && match.Position == targetPosition);
		if (target == null)
		{
			return;
		}
		float attack = unit.GetPropertyValue(SimulationProperties.Attack);
		float damage = Mathf.Min(target.Health, attack * attack / Mathf.Max(1f, attack + target.GetPropertyValue(SimulationProperties.Defense)));
		BattleUnitState attackState = this.CreateState(unit, states);
		attackState.IsAction = true;
		attackState.IsMainState = true;
		attackState.AdditiveInstructions.Add(new UnitTargetUpdateInstruction(unit.Unit.GUID, targetPosition));
		target.Health -= damage;
		BattleUnitState hitState = this.CreateState(target, states);
		hitState.SyncWithStateID(attackState.StateID, BattleUnitState.StateSynchronization.StateSyncMode.End);
		hitState.IsCriticalState = !target.IsAlive;
		hitState.AdditiveInstructions.Add(new UnitPropertyUpdateInstruction(target.Unit.GUID, SimulationProperties.Health, target.Health));
		Services.GetService<IEventService>().Notify(new EventBattleDamageDone(unit.Unit.Garrison.Empire, damage, unit, target));
	}

	/// <summary>
	/// A chosen battle action begins: it is in progress, and its effects reach the living units
	/// of its user's side.
	/// </summary>
	private void BeginBattleAction(BattleSimulationUnit unit, List<BattleUnitState> states)
	{
		unit.BattleActionState = BattleAction.State.InProgress;
		unit.BattleActionRemainingRound = unit.BattleAction.Duration;
		BattleUnitState actionState = this.CreateState(unit, states);
		actionState.IsAction = true;
		actionState.UnitStateBattleActions.Add(new BattleUnitState.StateBattleAction(unit.BattleAction.Name, unit.BattleActionState, true, unit.BattleActionRemainingRound, unit.BattleAction.Duration));
		IDatabase<SimulationDescriptor> simulationDescriptors = Databases.GetDatabase<SimulationDescriptor>(true);
		foreach (BattleEffect battleEffect in unit.BattleAction.GetBattleEffectsPerLevel())
		{
			foreach (BattleSimulationUnit target in this.BattleSimulationUnits.Where((BattleSimulationUnit match) => match.Group == unit.Group && match.IsAlive))
			{
				BattleEffectContext battleEffectContext = target.ActiveBattleEffectContexts.FirstOrDefault((BattleEffectContext match) => match.BattleEffectName == battleEffect.Name);
				if (battleEffectContext != null && !battleEffect.IsCumulable)
				{
					battleEffectContext.ActiveDurationPeriod.RemainingRound = battleEffect.Duration;
				}
				else
				{
					battleEffectContext = new BattleEffectContext(battleEffect, unit, target);
					target.ActiveBattleEffectContexts.Add(battleEffectContext);
					SimulationDescriptor descriptor;
					if (battleEffect.SimulationDescriptorReference != null && simulationDescriptors.TryGetValue(battleEffect.SimulationDescriptorReference, out descriptor))
					{
						target.SimulationObject.AddDescriptor(descriptor);
					}
				}
				BattleUnitState effectState = this.CreateState(target, states);
				effectState.SyncWithStateID(actionState.StateID, BattleUnitState.StateSynchronization.StateSyncMode.Begin);
				effectState.AdditiveInstructions.Add(battleEffectContext.CreateBattleEffectUpdateInstruction());
				Services.GetService<IEventService>().Notify(new EventAutomaticBattleUnitSimulationApplyBattleEffect(battleEffectContext));
			}
		}
	}

	/// <summary>
	/// At a round's end, the effects on a living unit heal it, then each effect and the unit's
	/// battle action have a round less: an effect that is over leaves the unit, an action that
	/// is over waits its cooldown, and one whose cooldown is over is available again.
	/// </summary>
	private void EndRound(BattleSimulationUnit unit, List<BattleUnitState> states)
	{
		if (unit.ActiveBattleEffectContexts.Count == 0 && unit.BattleActionState != BattleAction.State.InProgress && unit.BattleActionState != BattleAction.State.Cooldown)
		{
			return;
		}
		BattleUnitState state = this.CreateState(unit, states);
		foreach (BattleEffectContext battleEffectContext in unit.ActiveBattleEffectContexts.ToArray())
		{
			if (unit.IsAlive && battleEffectContext.BattleEffect.Health != 0f)
			{
				unit.Health = Mathf.Min(unit.GetPropertyValue(SimulationProperties.MaximumHealth), unit.Health + battleEffectContext.BattleEffect.Health);
				state.AdditiveInstructions.Add(new UnitPropertyUpdateInstruction(unit.Unit.GUID, SimulationProperties.Health, unit.Health));
			}
			if (--battleEffectContext.ActiveDurationPeriod.RemainingRound <= 0)
			{
				unit.ActiveBattleEffectContexts.Remove(battleEffectContext);
				if (battleEffectContext.BattleEffect.SimulationDescriptorReference != null)
				{
					unit.SimulationObject.RemoveDescriptorByName(battleEffectContext.BattleEffect.SimulationDescriptorReference);
				}
			}
			state.AdditivePostInstructions.Add(battleEffectContext.CreateBattleEffectUpdateInstruction());
		}
		if (unit.BattleActionState == BattleAction.State.InProgress || unit.BattleActionState == BattleAction.State.Cooldown)
		{
			if (--unit.BattleActionRemainingRound <= 0)
			{
				bool cooldown = unit.BattleActionState == BattleAction.State.InProgress && unit.BattleAction.Cooldown > 0;
				unit.BattleActionState = cooldown ? BattleAction.State.Cooldown : BattleAction.State.Available;
				unit.BattleActionRemainingRound = cooldown ? unit.BattleAction.Cooldown : 0;
			}
			int roundDuration = (unit.BattleActionState == BattleAction.State.Cooldown) ? unit.BattleAction.Cooldown : unit.BattleAction.Duration;
			state.UnitStateBattleActions.Add(new BattleUnitState.StateBattleAction(unit.BattleAction.Name, unit.BattleActionState, false, unit.BattleActionRemainingRound, roundDuration));
		}
	}
}
