/*
 * Names a city and one of its constructions by GUID, so the order can take that construction out
 * of the city's queue. Pack writes the city GUID and then the construction GUID, and Unpack reads
 * them back in that same order.
 */
using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Takes a construction out of a city's construction queue.
/// </summary>
public class OrderCancelConstruction : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfIndustry/OrderCancelConstruction";

	public OrderCancelConstruction(int empireIndex, GameEntityGUID cityGUID, GameEntityGUID constructionGUID) : base(empireIndex)
	{
		this.CityGUID = cityGUID;
		this.ConstructionGUID = constructionGUID;
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID CityGUID { get; private set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID ConstructionGUID { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderCancelConstruction.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.CityGUID);
		writer.Write(this.ConstructionGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		// Each GUID is read back as a ulong and assigned straight to its GameEntityGUID property.
		this.CityGUID = reader.ReadUInt64();
		this.ConstructionGUID = reader.ReadUInt64();
	}
}
