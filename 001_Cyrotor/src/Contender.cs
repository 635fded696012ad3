using System.Collections.Generic;
using System.Linq;
using Cyrotor;

/// <summary>
/// A garrison in an encounter, as its client sees it: its units, its state in the battle and,
/// once the battle is over, its result; its choices: its targeting strategy, and the state of
/// each battle action that its units use.
/// </summary>
public class Contender
{
	private readonly Dictionary<StaticString, BattleAction.State> battleActionUserStates = new Dictionary<StaticString, BattleAction.State>();

	public Contender(Encounter encounter, IGarrison garrison)
	{
		this.Encounter = encounter;
		this.Garrison = garrison;
		this.EncounterUnits = garrison.Units.Select((Unit unit) => new EncounterUnit(this, unit)).ToList();
		this.ContenderState = ContenderState.Setup;
		this.EncounterResult = EncounterResult.BattleIsStillInProgress;
		this.TargetingStrategy = BattleTargetingStrategy.Closest;
	}

	public GameEntityGUID GUID
	{
		get
		{
			return this.Garrison.GUID;
		}
	}

	public Encounter Encounter { get; private set; }

	public IGarrison Garrison { get; private set; }

	public List<EncounterUnit> EncounterUnits { get; private set; }

	public ContenderState ContenderState { get; set; }

	public EncounterResult EncounterResult { get; set; }

	public StaticString TargetingStrategy { get; set; }

	public bool TryGetBattleActionUserState(StaticString battleActionName, out BattleAction.State battleActionState)
	{
		return this.battleActionUserStates.TryGetValue(battleActionName, out battleActionState);
	}

	public void SetBattleActionUserState(StaticString battleActionName, BattleAction.State battleActionState)
	{
		this.battleActionUserStates[battleActionName] = battleActionState;
	}
}
