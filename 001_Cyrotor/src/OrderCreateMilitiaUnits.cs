using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Raises militia units in a city, one per GUID.
/// </summary>
public class OrderCreateMilitiaUnits : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderCreateMilitiaUnits";

	public OrderCreateMilitiaUnits(int empireIndex) : base(empireIndex)
	{
		this.GameEntityGUIDs = new GameEntityGUID[0];
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID CityGameEntityGUID { get; set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID[] GameEntityGUIDs { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderCreateMilitiaUnits.AuthenticationPath;
		}
	}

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
		this.GameEntityGUIDs = new GameEntityGUID[reader.ReadInt32()];
		for (int index = 0; index < this.GameEntityGUIDs.Length; index++)
		{
			this.GameEntityGUIDs[index] = reader.ReadUInt64();
		}
	}
}
