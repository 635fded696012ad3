using System.IO;
using Cyrotor;

/// <summary>
/// An empire buys a unit on sale at the market; the server sets the price it pays, taxes included.
/// </summary>
public class OrderBuyoutTradableUnit : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfTheTreasury/OrderBuyoutTradableUnit";

	public OrderBuyoutTradableUnit(int empireIndex, GameEntityGUID unitGUID) : base(empireIndex)
	{
		this.UnitGUID = unitGUID;
	}

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID UnitGUID { get; private set; }

	[Order.Flow(Order.Control.Server)]
	public float Price { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderBuyoutTradableUnit.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.UnitGUID);
		writer.Write(this.Price);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.UnitGUID = reader.ReadUInt64();
		this.Price = reader.ReadSingle();
	}
}
