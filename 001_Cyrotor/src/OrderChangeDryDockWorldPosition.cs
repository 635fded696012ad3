/*
 * Carries a city GUID and the tile that the city's dry dock should move to. Pack writes the GUID
 * and then the tile's row and column, and Unpack rebuilds the tile from those values in the same
 * order.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// A city's dry dock goes to another of its sea districts.
/// </summary>
public class OrderChangeDryDockWorldPosition : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderChangeDryDockWorldPosition";

	public OrderChangeDryDockWorldPosition(int empireIndex, GameEntityGUID cityGuid, WorldPosition worldPosition) : base(empireIndex)
	{
		this.CityGuid = cityGuid;
		this.WorldPosition = worldPosition;
	}

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID CityGuid { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public WorldPosition WorldPosition { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderChangeDryDockWorldPosition.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.CityGuid);
		writer.Write(this.WorldPosition.Row);
		writer.Write(this.WorldPosition.Column);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.CityGuid = reader.ReadUInt64();
		// C# evaluates the two ReadInt16 calls left to right, so the first short read becomes the
		// row and the second becomes the column, matching the order Pack wrote them.
		this.WorldPosition = new WorldPosition(reader.ReadInt16(), reader.ReadInt16());
	}
}
