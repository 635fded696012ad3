using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// A hero starts infiltrating a foreign city, or stops; it goes from the army it leads, or from
/// the empire's heroes.
/// </summary>
public class OrderToggleInfiltration : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfIntelligence/OrderToggleInfiltration";

	public OrderToggleInfiltration(int empireIndex, GameEntityGUID heroGUID, GameEntityGUID cityGUID, bool fromArmy, bool toggle) : base(empireIndex)
	{
		this.HeroGUID = heroGUID;
		this.CityGUID = cityGUID;
		this.FromArmy = fromArmy;
		this.Toggle = toggle;
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID HeroGUID { get; private set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID CityGUID { get; private set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool FromArmy { get; private set; }

	/// <summary>
	/// Gets whether the infiltration starts (true) or stops (false).
	/// </summary>
	[Order.Flow(Order.Control.Mutable)]
	public bool Toggle { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderToggleInfiltration.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.HeroGUID);
		writer.Write(this.CityGUID);
		writer.Write(this.FromArmy);
		writer.Write(this.Toggle);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.HeroGUID = reader.ReadUInt64();
		this.CityGUID = reader.ReadUInt64();
		this.FromArmy = reader.ReadBoolean();
		this.Toggle = reader.ReadBoolean();
	}
}
