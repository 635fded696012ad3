/*
 * Extends the contender order's own encoding with a single field, the contender's new state. Pack
 * writes it after the base fields and Unpack reads it after them, so both ends stay in step.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// A contender is ready for its encounter's battle, or for the next round.
/// </summary>
public class OrderChangeContenderState : OrderContender
{
	public static StaticString AuthenticationPath = "GameServer/OrderChangeContenderState";

	public OrderChangeContenderState(int empireIndex, GameEntityGUID encounterGUID, GameEntityGUID contenderGUID, ContenderState contenderState) : base(empireIndex, encounterGUID, contenderGUID)
	{
		this.ContenderState = contenderState;
	}

	[Order.Flow(Order.Control.Client)]
	public ContenderState ContenderState { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderChangeContenderState.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		// The state travels as its underlying int and is cast back when read; an int with no named
		// member still casts without error.
		writer.Write((int)this.ContenderState);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.ContenderState = (ContenderState)reader.ReadInt32();
	}
}
