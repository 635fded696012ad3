using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// Shows a unit of an encounter in the world: it stands on its tile of the battle, the cursors
/// select it through its cursor target, and it plays the visual effects of the battle: after a
/// round, those of its body when it attacked, and those of each battle effect that it has newly
/// applied (the battle visual effects of that name).
/// </summary>
public class WorldBattleUnit : WorldEntity
{
	private readonly List<StaticString> playedBattleEffectNames = new List<StaticString>();

	public WorldEncounter WorldEncounter { get; private set; }

	public EncounterUnit EncounterUnit { get; private set; }

	public Unit Unit
	{
		get
		{
			return this.EncounterUnit.Unit;
		}
	}

	public WorldBattleUnitCursorTarget CursorTarget { get; private set; }

	public AlterationController AlterationController { get; private set; }

	public IGlobalPositionningService GlobalPositionningService { get; private set; }

	public WorldParameters WorldParameters { get; private set; }

	public override WorldPosition WorldPosition
	{
		get
		{
			return this.EncounterUnit.WorldPosition;
		}
	}

	public float HealthCurrent
	{
		get
		{
			return this.EncounterUnit.GetPropertyValue(SimulationProperties.Health);
		}
	}

	/// <summary>
	/// Gets whether the unit takes part in the next round: it lives and stands on the battle's
	/// tiles.
	/// </summary>
	public bool IsReadyToPlay
	{
		get
		{
			return this.HealthCurrent > 0f && this.WorldPosition.IsValid;
		}
	}

	/// <summary>
	/// Gets the rank of the unit in a round: the units play in the order of their contenders and,
	/// in a contender, of their garrison; the first has the highest rank.
	/// </summary>
	public int UnitRoundRank
	{
		get
		{
			List<EncounterUnit> encounterUnits = this.WorldEncounter.Encounter.Contenders.SelectMany((Contender contender) => contender.EncounterUnits).ToList();
			return encounterUnits.Count - encounterUnits.IndexOf(this.EncounterUnit);
		}
	}

	/// <summary>
	/// Gets the battle effects that the units of the encounter have applied to this one.
	/// </summary>
	public IEnumerable<BattleEffectUpdateInstruction> ActiveBattleEffectInstructions
	{
		get
		{
			return this.WorldEncounter.Encounter.Contenders.SelectMany((Contender contender) => contender.EncounterUnits).SelectMany((EncounterUnit encounterUnit) => encounterUnit.ActiveBattleEffects).Where((BattleEffectUpdateInstruction instruction) => instruction.TargetGUID == this.Unit.GUID);
		}
	}

	public event EventHandler<WorldBattleUnitDieEventArgs> UnitDie;

	public void Bind(WorldEncounter worldEncounter, EncounterUnit encounterUnit, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
	{
		this.WorldEncounter = worldEncounter;
		this.EncounterUnit = encounterUnit;
		this.GlobalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
		this.WorldParameters = Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>().World.WorldParameters;
		this.CursorTarget = base.gameObject.AddComponent<WorldBattleUnitCursorTarget>();
		this.AlterationController = base.gameObject.AddComponent<AlterationController>();
		this.AlterationController.WorldBattleUnit = this;
		this.EncounterUnit.SimulationPropertyChanged += this.EncounterUnit_SimulationPropertyChanged;
		this.WorldEncounter.Encounter.ContenderStateChange += this.Encounter_ContenderStateChange;
		this.UpdatePosition();
	}

	public void Unbind()
	{
		if (this.EncounterUnit != null)
		{
			this.EncounterUnit.SimulationPropertyChanged -= this.EncounterUnit_SimulationPropertyChanged;
			this.WorldEncounter.Encounter.ContenderStateChange -= this.Encounter_ContenderStateChange;
		}
		this.AlterationController.Release();
	}

	/// <summary>
	/// Plays the battle visual effects of that name: each on the units it selects, the instigator
	/// being this unit, its current target the unit on the tile it targeted, the effect's targets
	/// those given; and each transition's projectile from its sources to its targets.
	/// </summary>
	private void PlayBattleVisualEffects(StaticString name, IEnumerable<WorldBattleUnit> effectTargets)
	{
		IDatabase<BattleVisualEffects> database = Databases.GetDatabase<BattleVisualEffects>(false);
		BattleVisualEffects battleVisualEffects;
		if (database == null || !database.TryGetValue(name, out battleVisualEffects) || battleVisualEffects.BattleVisualEffect == null)
		{
			return;
		}
		foreach (BattleVisualEffect battleVisualEffect in battleVisualEffects.BattleVisualEffect)
		{
			foreach (WorldBattleUnit worldBattleUnit in this.SelectUnits(battleVisualEffect.UnitSelection, effectTargets))
			{
				worldBattleUnit.AlterationController.NotifyEvents(battleVisualEffect.AlterationEvents);
			}
			BattleVisualEffect.TransitionData transition = battleVisualEffect.Transition;
			if (transition != null && transition.ProjectileData != null)
			{
				foreach (WorldBattleUnit source in this.SelectUnits(transition.SourceUnitSelection, effectTargets))
				{
					foreach (WorldBattleUnit target in this.SelectUnits(transition.TargetUnitSelection, effectTargets))
					{
						source.AlterationController.Throw(transition.ProjectileData, target, transition.TransitionEndAlterationEvents);
					}
				}
			}
		}
	}

	private IEnumerable<WorldBattleUnit> SelectUnits(BattleVisualEffect.UnitSelectionMethod unitSelectionMethod, IEnumerable<WorldBattleUnit> effectTargets)
	{
		switch (unitSelectionMethod)
		{
		case BattleVisualEffect.UnitSelectionMethod.Instigator:
			return new WorldBattleUnit[] { this };
		case BattleVisualEffect.UnitSelectionMethod.InstigatorCurrentTarget:
			return this.WorldEncounter.WorldBattleUnits.Where((WorldBattleUnit worldBattleUnit) => this.EncounterUnit.TargetedPosition.IsValid && worldBattleUnit.WorldPosition == this.EncounterUnit.TargetedPosition).Take(1);
		default:
			return effectTargets;
		}
	}

	private void UpdatePosition()
	{
		WorldPatch worldPatch = this.WorldPosition.IsValid ? this.GlobalPositionningService.GetWorldPatch(this.WorldPosition) : null;
		if (worldPatch != null)
		{
			base.transform.parent = worldPatch.RootedTransform;
			base.transform.position = this.GlobalPositionningService.Get3DPosition(this.WorldPosition);
		}
	}

	private void EncounterUnit_SimulationPropertyChanged(object sender, EncounterUnitPropertyChangedEventArgs e)
	{
		if (e.PropertyName == SimulationProperties.Health && e.NewValue <= 0f && e.DiffValue < 0f && this.UnitDie != null)
		{
			this.UnitDie(this, new WorldBattleUnitDieEventArgs(this));
		}
	}

	/// <summary>
	/// Once its contender has played a round, the unit plays the effects of its attack and those
	/// of the battle effects that it newly applied.
	/// </summary>
	private void Encounter_ContenderStateChange(object sender, ContenderStateChangeEventArgs e)
	{
		if (e.Contender != this.EncounterUnit.Contender)
		{
			return;
		}
		this.UpdatePosition();
		if (e.ContenderState != ContenderState.ReadyForNextRound)
		{
			return;
		}
		if (this.EncounterUnit.TargetedPosition.IsValid)
		{
			this.PlayBattleVisualEffects(this.Unit.UnitDesign.UnitBodyDefinition.Name, new WorldBattleUnit[0]);
		}
		List<StaticString> battleEffectNames = this.EncounterUnit.ActiveBattleEffects.Select((BattleEffectUpdateInstruction instruction) => instruction.BattleEffectName).Distinct().ToList();
		foreach (StaticString battleEffectName in battleEffectNames.Except(this.playedBattleEffectNames))
		{
			this.PlayBattleVisualEffects(battleEffectName, this.WorldEncounter.WorldBattleUnits.Where((WorldBattleUnit worldBattleUnit) => this.EncounterUnit.ActiveBattleEffects.Any((BattleEffectUpdateInstruction instruction) => instruction.BattleEffectName == battleEffectName && instruction.TargetGUID == worldBattleUnit.Unit.GUID)));
		}
		this.playedBattleEffectNames.Clear();
		this.playedBattleEffectNames.AddRange(battleEffectNames);
	}
}
