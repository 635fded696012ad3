using System;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A unit in an encounter, as its client sees it: a copy of the unit's simulation that the
/// battle's reports change, its place in the battle, the state of its battle action and the
/// effects it applied.
/// </summary>
public class EncounterUnit
{
	public EncounterUnit(Contender contender, Unit unit)
	{
		this.Contender = contender;
		this.Unit = unit;
		this.UnitDuplicatedSimulationObject = unit.DuplicateSimulationObject();
		this.WorldPosition = WorldPosition.Invalid;
		this.TargetedPosition = WorldPosition.Invalid;
		this.ActiveBattleActions = new List<ActiveBattleAction>();
		this.ActiveBattleEffects = new List<BattleEffectUpdateInstruction>();
	}

	public event EventHandler<EncounterUnitPropertyChangedEventArgs> SimulationPropertyChanged;

	public Contender Contender { get; private set; }

	public Unit Unit { get; private set; }

	public SimulationObject UnitDuplicatedSimulationObject { get; private set; }

	public WorldPosition WorldPosition { get; set; }

	/// <summary>
	/// Gets or sets the tile that the unit targeted in the last round, or the invalid position
	/// when it targeted none.
	/// </summary>
	public WorldPosition TargetedPosition { get; set; }

	public List<ActiveBattleAction> ActiveBattleActions { get; private set; }

	public List<BattleEffectUpdateInstruction> ActiveBattleEffects { get; private set; }

	public float GetPropertyValue(StaticString propertyName)
	{
		return this.UnitDuplicatedSimulationObject.GetPropertyValue(propertyName);
	}

	/// <summary>
	/// Applies what a battle's report says of the unit.
	/// </summary>
	public void ReportInstruction(IUnitReportInstruction instruction)
	{
		UnitPropertyUpdateInstruction unitPropertyUpdateInstruction = instruction as UnitPropertyUpdateInstruction;
		if (unitPropertyUpdateInstruction != null)
		{
			float oldValue = this.GetPropertyValue(unitPropertyUpdateInstruction.PropertyName);
			this.UnitDuplicatedSimulationObject.SetPropertyBaseValue(unitPropertyUpdateInstruction.PropertyName, unitPropertyUpdateInstruction.Value);
			if (this.SimulationPropertyChanged != null)
			{
				this.SimulationPropertyChanged(this, new EncounterUnitPropertyChangedEventArgs(unitPropertyUpdateInstruction.PropertyName, unitPropertyUpdateInstruction.Value, unitPropertyUpdateInstruction.Value - oldValue));
			}
		}
		UnitTargetUpdateInstruction unitTargetUpdateInstruction = instruction as UnitTargetUpdateInstruction;
		if (unitTargetUpdateInstruction != null)
		{
			this.TargetedPosition = unitTargetUpdateInstruction.TargetedPosition;
		}
		BattleActionUpdateInstruction battleActionUpdateInstruction = instruction as BattleActionUpdateInstruction;
		if (battleActionUpdateInstruction != null)
		{
			this.ActiveBattleActions.RemoveAll((ActiveBattleAction match) => match.BattleActionName == battleActionUpdateInstruction.BattleActionName);
			this.ActiveBattleActions.Add(new ActiveBattleAction(battleActionUpdateInstruction));
			this.Contender.SetBattleActionUserState(battleActionUpdateInstruction.BattleActionName, battleActionUpdateInstruction.BattleActionState);
		}
		BattleEffectUpdateInstruction battleEffectUpdateInstruction = instruction as BattleEffectUpdateInstruction;
		if (battleEffectUpdateInstruction != null)
		{
			this.ActiveBattleEffects.RemoveAll((BattleEffectUpdateInstruction match) => match.BattleEffectName == battleEffectUpdateInstruction.BattleEffectName && match.TargetGUID == battleEffectUpdateInstruction.TargetGUID);
			if (battleEffectUpdateInstruction.BattleEffectState != BattleEffect.State.Finished)
			{
				this.ActiveBattleEffects.Add(battleEffectUpdateInstruction);
			}
		}
	}
}
