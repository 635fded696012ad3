/*
 * Asks to move an amount of a named resource for an empire, optionally tied to a context entity.
 * It serializes as the float amount, the length-prefixed name string, then the 64-bit context id.
 */
using System;
using System.IO;

public class OrderTransferResources : Order
{
	public OrderTransferResources(int empireIndex, string resourceName, float amount, ulong contextGUID = 0UL) : base(empireIndex)
	{
		// Null and empty names are both rejected with ArgumentNullException. Unpack performs no
		// such check on the name it reads.
		if (string.IsNullOrEmpty(resourceName))
		{
			throw new ArgumentNullException("resourceName");
		}
		this.ResourceName = resourceName;
		this.Amount = amount;
		// Holds 0 when the caller passes no context.
		this.ContextGUID = contextGUID;
	}

	public static StaticString AuthenticationPath = "DepartmentOfTheTreasury/OrderTransferResources";

	[Order.Flow(Order.Control.Mutable)]
	public float Amount { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderTransferResources.AuthenticationPath;
		}
	}

	[Order.Flow(Order.Control.Mutable)]
	public string ResourceName { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID ContextGUID { get; set; }

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.Amount);
		writer.Write(this.ResourceName);
		writer.Write(this.ContextGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.Amount = reader.ReadSingle();
		this.ResourceName = reader.ReadString();
		this.ContextGUID = reader.ReadUInt64();
	}
}
