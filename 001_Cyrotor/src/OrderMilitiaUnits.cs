/*
 * Holds a city GUID and an array of unit GUIDs for the militia orders, whose subclasses add only
 * their own path. The array is written as its length followed by each GUID, and Unpack reads it
 * back the same way.
 */
using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Base of the orders on a city's militia units, one per GUID.
/// </summary>
public abstract class OrderMilitiaUnits : Order
{
	protected OrderMilitiaUnits(int empireIndex) : base(empireIndex)
	{
		// The array starts empty so that Pack can write a length of 0 when no GUIDs have been
		// assigned.
		this.GameEntityGUIDs = new GameEntityGUID[0];
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID CityGameEntityGUID { get; set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID[] GameEntityGUIDs { get; set; }

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.CityGameEntityGUID);
		writer.Write(this.GameEntityGUIDs.Length);
		for (int index = 0; index < this.GameEntityGUIDs.Length; index++)
		{
			writer.Write(this.GameEntityGUIDs[index]);
		}
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.CityGameEntityGUID = reader.ReadUInt64();
		// A new array sized by the read count replaces the old one, because an order made by
		// OrderMessage skips the constructor. A negative count makes the allocation throw
		// OverflowException.
		this.GameEntityGUIDs = new GameEntityGUID[reader.ReadInt32()];
		for (int index = 0; index < this.GameEntityGUIDs.Length; index++)
		{
			this.GameEntityGUIDs[index] = reader.ReadUInt64();
		}
	}
}
