using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Destroys a city; it may take its region's buildings with it and hurt the spies inside.
/// </summary>
public class OrderDestroyCity : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderDestroyCity";

	public OrderDestroyCity(int empireIndex, GameEntityGUID cityGUID, bool razeRegionBuildings, bool injureSpies, int destroyerEmpireIndex) : base(empireIndex)
	{
		this.CityGUID = cityGUID;
		this.RazeRegionBuildings = razeRegionBuildings;
		this.InjureSpies = injureSpies;
		this.DestroyerEmpireIndex = destroyerEmpireIndex;
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID CityGUID { get; private set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool RazeRegionBuildings { get; private set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool InjureSpies { get; private set; }

	/// <summary>
	/// Gets the index of the empire that destroys the city, or -1.
	/// </summary>
	[Order.Flow(Order.Control.Mutable)]
	public int DestroyerEmpireIndex { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderDestroyCity.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.CityGUID);
		writer.Write(this.RazeRegionBuildings);
		writer.Write(this.InjureSpies);
		writer.Write(this.DestroyerEmpireIndex);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.CityGUID = reader.ReadUInt64();
		this.RazeRegionBuildings = reader.ReadBoolean();
		this.InjureSpies = reader.ReadBoolean();
		this.DestroyerEmpireIndex = reader.ReadInt32();
	}
}
