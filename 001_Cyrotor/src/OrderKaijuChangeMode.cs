using System.IO;
using Cyrotor;

/// <summary>
/// A tamed kaiju changes its form: its troops settle back into its garrison where its army
/// stands, or rise from its garrison as an army; the kaiju then takes the region of its tile.
/// </summary>
public class OrderKaijuChangeMode : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderKaijuChangeMode";

	public OrderKaijuChangeMode(Kaiju kaiju, bool toGarrisonMode, bool toArmyMode, bool updateRegion) : base(kaiju.Empire.Index)
	{
		this.KaijuGUID = kaiju.GUID;
		this.ToGarrisonMode = toGarrisonMode;
		this.ToArmyMode = toArmyMode;
		this.UpdateRegion = updateRegion;
	}

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID KaijuGUID { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public bool ToGarrisonMode { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public bool ToArmyMode { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public bool UpdateRegion { get; private set; }

	/// <summary>
	/// Gets or sets the GUID of the army the kaiju rises as, which the server gives.
	/// </summary>
	[Order.Flow(Order.Control.Both)]
	public GameEntityGUID ArmyGUID { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderKaijuChangeMode.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.KaijuGUID);
		writer.Write(this.ToGarrisonMode);
		writer.Write(this.ToArmyMode);
		writer.Write(this.UpdateRegion);
		writer.Write(this.ArmyGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.KaijuGUID = reader.ReadUInt64();
		this.ToGarrisonMode = reader.ReadBoolean();
		this.ToArmyMode = reader.ReadBoolean();
		this.UpdateRegion = reader.ReadBoolean();
		this.ArmyGUID = reader.ReadUInt64();
	}
}
