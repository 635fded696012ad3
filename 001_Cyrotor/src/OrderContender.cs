/*
 * Holds the encounter and contender GUIDs that the contender orders share, and packs them right
 * after the base Order fields. Each subclass therefore writes its own fields only after calling
 * base.Pack, and reads them only after base.Unpack.
 */
using System.IO;

/// <summary>
/// An order that an empire gives for its contender in an encounter.
/// </summary>
public abstract class OrderContender : Order
{
	protected OrderContender(int empireIndex, GameEntityGUID encounterGUID, GameEntityGUID contenderGUID) : base(empireIndex)
	{
		this.EncounterGUID = encounterGUID;
		this.ContenderGUID = contenderGUID;
	}

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID EncounterGUID { get; private set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID ContenderGUID { get; private set; }

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		// The encounter GUID goes before the contender GUID, and Unpack must read them in that
		// same order.
		writer.Write(this.EncounterGUID);
		writer.Write(this.ContenderGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.EncounterGUID = reader.ReadUInt64();
		this.ContenderGUID = reader.ReadUInt64();
	}
}
