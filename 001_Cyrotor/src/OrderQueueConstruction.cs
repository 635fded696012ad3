using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Queues a constructible of the industry at the end of a city's construction queue.
/// </summary>
public class OrderQueueConstruction : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfIndustry/OrderQueueConstruction";

	public OrderQueueConstruction(int empireIndex, GameEntityGUID cityGUID, DepartmentOfIndustry.ConstructibleElement constructibleElement, string tag) : base(empireIndex)
	{
		this.CityGUID = cityGUID;
		this.ConstructibleElementName = (constructibleElement == null) ? StaticString.Empty : constructibleElement.Name;
		this.Tag = tag ?? string.Empty;
		this.WorldPosition = WorldPosition.Invalid;
	}

	/// <summary>
	/// Queues a constructible that stands on a tile of the city, such as a district improvement.
	/// </summary>
	public OrderQueueConstruction(int empireIndex, GameEntityGUID cityGUID, DepartmentOfIndustry.ConstructibleElement constructibleElement, WorldPosition worldPosition, string tag) : this(empireIndex, cityGUID, constructibleElement, tag)
	{
		this.WorldPosition = worldPosition;
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID CityGUID { get; private set; }

	[Order.Flow(Order.Control.Mutable)]
	public StaticString ConstructibleElementName { get; private set; }

	[Order.Flow(Order.Control.Mutable)]
	public string Tag { get; private set; }

	[Order.Flow(Order.Control.Mutable)]
	public WorldPosition WorldPosition { get; private set; }

	/// <summary>
	/// Gets or sets the GUID of the construction, which the server gives.
	/// </summary>
	[Order.Flow(Order.Control.Both)]
	public GameEntityGUID ConstructionGUID { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderQueueConstruction.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.CityGUID);
		writer.Write(this.ConstructibleElementName.ToString());
		writer.Write(this.Tag);
		writer.Write(this.WorldPosition.Row);
		writer.Write(this.WorldPosition.Column);
		writer.Write(this.ConstructionGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.CityGUID = reader.ReadUInt64();
		this.ConstructibleElementName = reader.ReadString();
		this.Tag = reader.ReadString();
		this.WorldPosition = new WorldPosition(reader.ReadInt16(), reader.ReadInt16());
		this.ConstructionGUID = reader.ReadUInt64();
	}
}
