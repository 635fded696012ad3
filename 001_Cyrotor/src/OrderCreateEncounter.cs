/*
 * Describes a new encounter that no single empire issues, so the base always gets -1 as the empire
 * index. The encounter GUID and the three settings carry the Server flow flag, while the attacker
 * and the defender carry GameEntity. Pack writes the six fields after the base ones in a fixed
 * order, and Unpack mirrors it. Subclasses such as the city assault order append their own fields
 * behind these.
 */
using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Opens an encounter between an attacking army and a defending garrison.
/// </summary>
public class OrderCreateEncounter : Order
{
	public static StaticString AuthenticationPath = "GameServer/OrderCreateEncounter";

	public OrderCreateEncounter(GameEntityGUID encounterGUID, GameEntityGUID attackerGUID, GameEntityGUID defenderGUID, bool instant, bool canAttack, EncounterOptionChoice encounterOptionChoice) : base(-1)
	{
		this.EncounterGUID = encounterGUID;
		this.AttackerGUID = attackerGUID;
		this.DefenderGUID = defenderGUID;
		this.Instant = instant;
		this.CanAttack = canAttack;
		this.EncounterOptionChoice = encounterOptionChoice;
	}

	[Order.Flow(Order.Control.Server)]
	public GameEntityGUID EncounterGUID { get; private set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID AttackerGUID { get; private set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID DefenderGUID { get; private set; }

	[Order.Flow(Order.Control.Server)]
	public bool Instant { get; private set; }

	[Order.Flow(Order.Control.Server)]
	public bool CanAttack { get; private set; }

	[Order.Flow(Order.Control.Server)]
	public EncounterOptionChoice EncounterOptionChoice { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderCreateEncounter.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.EncounterGUID);
		writer.Write(this.AttackerGUID);
		writer.Write(this.DefenderGUID);
		// Each bool takes one byte, and Instant must come before CanAttack on both sides.
		writer.Write(this.Instant);
		writer.Write(this.CanAttack);
		// The enum travels as its underlying 32-bit integer. Unpack casts it back without
		// checking, so a number with no matching member gives an undefined EncounterOptionChoice
		// value. Renumbering the members changes what packed orders decode to.
		writer.Write((int)this.EncounterOptionChoice);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.EncounterGUID = reader.ReadUInt64();
		this.AttackerGUID = reader.ReadUInt64();
		this.DefenderGUID = reader.ReadUInt64();
		this.Instant = reader.ReadBoolean();
		this.CanAttack = reader.ReadBoolean();
		this.EncounterOptionChoice = (EncounterOptionChoice)reader.ReadInt32();
	}
}
