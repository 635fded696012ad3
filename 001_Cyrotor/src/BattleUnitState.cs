using System.Collections.Generic;
using System.Linq;
using Cyrotor;

/// <summary>
/// What a unit did or underwent at one moment of a battle's round: an action (a hit, a battle
/// action), or a hit taken, an effect applied or worn off. It holds the instructions that report
/// it, and it is lined up with the states it follows (a hit taken with the hit).
/// </summary>
public class BattleUnitState : IBattleUnitState
{
	public BattleUnitState(int stateID, BattleSimulationUnit unit)
	{
		this.StateID = stateID;
		this.Unit = unit;
		this.AdditiveInstructions = new List<IUnitReportInstruction>();
		this.AdditivePostInstructions = new List<IUnitReportInstruction>();
		this.StateSynchronizations = new List<StateSynchronization>();
		this.UnitStateBattleActions = new List<StateBattleAction>();
	}

	public List<IUnitReportInstruction> AdditiveInstructions { get; private set; }

	public List<IUnitReportInstruction> AdditivePostInstructions { get; private set; }

	public bool IsAction { get; set; }

	public bool IsMainState { get; set; }

	/// <summary>
	/// Gets or sets whether the unit dies in this state.
	/// </summary>
	public bool IsCriticalState { get; set; }

	public int StateID { get; private set; }

	public List<StateSynchronization> StateSynchronizations { get; private set; }

	public BattleSimulationUnit Unit { get; private set; }

	public List<StateBattleAction> UnitStateBattleActions { get; private set; }

	/// <summary>
	/// The state's instructions: those added to it, then its battle actions' states, then those
	/// added after.
	/// </summary>
	public IUnitReportInstruction[] ReportUnitState()
	{
		return this.AdditiveInstructions.Concat(this.UnitStateBattleActions.Select((StateBattleAction stateBattleAction) => new BattleActionUpdateInstruction(this.Unit.Unit.GUID, stateBattleAction))).Concat(this.AdditivePostInstructions).ToArray();
	}

	public void SyncWithStateID(int stateID, StateSynchronization.StateSyncMode syncType)
	{
		this.StateSynchronizations.Add(new StateSynchronization(stateID, syncType));
	}

	/// <summary>
	/// A state that another follows: the other begins with its beginning, or after its end.
	/// </summary>
	public class StateSynchronization
	{
		public StateSynchronization(int stateID, StateSyncMode syncMode)
		{
			this.StateID = stateID;
			this.SyncMode = syncMode;
		}

		public enum StateSyncMode
		{
			Begin,
			End
		}

		public int StateID { get; private set; }

		public StateSyncMode SyncMode { get; private set; }
	}

	/// <summary>
	/// A battle action's state as it stood at a unit's state: whether it begins there, and the
	/// rounds left of its state out of the state's duration.
	/// </summary>
	public class StateBattleAction
	{
		public StateBattleAction(StaticString battleActionName, BattleAction.State battleActionState, bool isBeginning, int remainingRound, int roundDuration)
		{
			this.BattleActionName = battleActionName;
			this.BattleActionState = battleActionState;
			this.IsBeginning = isBeginning;
			this.RemainingRound = remainingRound;
			this.RoundDuration = roundDuration;
		}

		public StaticString BattleActionName { get; private set; }

		public BattleAction.State BattleActionState { get; private set; }

		public bool IsBeginning { get; private set; }

		public int RemainingRound { get; private set; }

		public int RoundDuration { get; private set; }
	}
}
