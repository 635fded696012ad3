using System.IO;
using Cyrotor;

/// <summary>
/// Reports an effect that a unit (its initiator) applied to another (its target): the rounds
/// left of it, and whether it is over.
/// </summary>
public class BattleEffectUpdateInstruction : IUnitReportInstruction, IReportInstruction
{
	public BattleEffectUpdateInstruction(GameEntityGUID unitGUID, GameEntityGUID targetGUID, StaticString battleEffectName, int remainingRound, bool isCumulable)
	{
		this.UnitGUID = unitGUID;
		this.TargetGUID = targetGUID;
		this.BattleEffectName = battleEffectName;
		this.RemainingRound = remainingRound;
		this.BattleEffectState = (remainingRound > 0) ? BattleEffect.State.InProgress : BattleEffect.State.Finished;
		this.IsCumulable = isCumulable;
	}

	public GameEntityGUID UnitGUID { get; private set; }

	public GameEntityGUID TargetGUID { get; private set; }

	public StaticString BattleEffectName { get; private set; }

	public int RemainingRound { get; private set; }

	public BattleEffect.State BattleEffectState { get; private set; }

	public bool IsCumulable { get; private set; }

	/// <summary>
	/// Gets the level of the unit ability that the effect comes from: 0, since the effects come
	/// from battle actions, which have a single level.
	/// </summary>
	public int UnitAbilityLevel { get; private set; }

	public void Pack(BinaryWriter writer)
	{
		writer.Write(this.UnitGUID);
		writer.Write(this.TargetGUID);
		writer.Write(this.BattleEffectName);
		writer.Write(this.RemainingRound);
		writer.Write((int)this.BattleEffectState);
		writer.Write(this.IsCumulable);
	}

	public void Unpack(BinaryReader reader)
	{
		this.UnitGUID = reader.ReadUInt64();
		this.TargetGUID = reader.ReadUInt64();
		this.BattleEffectName = reader.ReadString();
		this.RemainingRound = reader.ReadInt32();
		this.BattleEffectState = (BattleEffect.State)reader.ReadInt32();
		this.IsCumulable = reader.ReadBoolean();
	}
}
