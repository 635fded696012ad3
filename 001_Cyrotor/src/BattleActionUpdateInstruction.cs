/*
 * Carries one unit's battle-action change from the battle simulation into the report stream. The
 * constructor copies a StateBattleAction snapshot: whether the action begins, its name, its state,
 * and the rounds left out of that state's duration. Pack and Unpack move those six fields through
 * a binary stream.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// Reports the state of a unit's battle action: whether it begins, and the rounds left in its
/// state out of the state's duration.
/// </summary>
public class BattleActionUpdateInstruction : IUnitReportInstruction, IReportInstruction
{
	public BattleActionUpdateInstruction(GameEntityGUID unitGUID, BattleUnitState.StateBattleAction stateBattleAction)
	{
		this.UnitGUID = unitGUID;
		this.IsBeginning = stateBattleAction.IsBeginning;
		this.BattleActionName = stateBattleAction.BattleActionName;
		this.BattleActionState = stateBattleAction.BattleActionState;
		this.StateRemainingRound = stateBattleAction.RemainingRound;
		this.StateRoundDuration = stateBattleAction.RoundDuration;
	}

	public GameEntityGUID UnitGUID { get; private set; }

	public bool IsBeginning { get; private set; }

	public StaticString BattleActionName { get; private set; }

	public BattleAction.State BattleActionState { get; private set; }

	public int StateRemainingRound { get; private set; }

	public int StateRoundDuration { get; private set; }

	/// <summary>
	/// Fields are written in a fixed order that Unpack reads back one for one. Adding, removing or
	/// reordering a field here must be matched there, or every later field is misread.
	/// </summary>
	public void Pack(BinaryWriter writer)
	{
		writer.Write(this.UnitGUID);
		writer.Write(this.IsBeginning);
		writer.Write(this.BattleActionName);
		// The state enum travels as an Int32 so that Unpack can cast it back to
		// BattleAction.State.
		writer.Write((int)this.BattleActionState);
		writer.Write(this.StateRemainingRound);
		writer.Write(this.StateRoundDuration);
	}

	public void Unpack(BinaryReader reader)
	{
		this.UnitGUID = reader.ReadUInt64();
		this.IsBeginning = reader.ReadBoolean();
		this.BattleActionName = reader.ReadString();
		this.BattleActionState = (BattleAction.State)reader.ReadInt32();
		this.StateRemainingRound = reader.ReadInt32();
		this.StateRoundDuration = reader.ReadInt32();
	}
}
