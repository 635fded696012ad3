using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A unit in a battle that the server fights: a copy of the unit's simulation, which the battle
/// wears down and to which the effects it takes add their descriptors; its contender and side;
/// its place; the battle action of its body, with its state and the rounds left in it.
/// </summary>
public class BattleSimulationUnit
{
	public BattleSimulationUnit(Unit unit, GameEntityGUID contenderGUID, int group)
	{
		this.Unit = unit;
		this.ContenderGUID = contenderGUID;
		this.Group = group;
		this.SimulationObject = unit.DuplicateSimulationObject();
		this.Position = WorldPosition.Invalid;
		this.ActiveBattleEffectContexts = new List<BattleEffectContext>();
		IBattleActionProvider battleActionProvider = unit.UnitDesign.UnitBodyDefinition;
		BattleAction battleAction;
		if (battleActionProvider != null && battleActionProvider.BattleActionName != null && Databases.GetDatabase<BattleAction>(true).TryGetValue(battleActionProvider.BattleActionName, out battleAction))
		{
			this.BattleAction = battleAction;
			this.BattleActionState = BattleAction.State.Available;
		}
	}

	public Unit Unit { get; private set; }

	public GameEntityGUID ContenderGUID { get; private set; }

	/// <summary>
	/// Gets the side of the unit: 0 for the attacker's, 1 for the defenders'.
	/// </summary>
	public int Group { get; private set; }

	public SimulationObject SimulationObject { get; private set; }

	public WorldPosition Position { get; set; }

	public List<BattleEffectContext> ActiveBattleEffectContexts { get; private set; }

	public BattleAction BattleAction { get; private set; }

	public BattleAction.State BattleActionState { get; set; }

	public int BattleActionRemainingRound { get; set; }

	public float Health
	{
		get
		{
			return this.GetPropertyValue(SimulationProperties.Health);
		}
		set
		{
			this.SimulationObject.SetPropertyBaseValue(SimulationProperties.Health, value);
		}
	}

	public bool IsAlive
	{
		get
		{
			return this.Health > 0f;
		}
	}

	public float GetPropertyValue(StaticString propertyName)
	{
		return this.SimulationObject.GetPropertyValue(propertyName);
	}
}
