using System.IO;
using Cyrotor;

/// <summary>
/// Opens the assault of a city: the attacking army against the city's defender (its garrison or
/// an army on its districts), with the city's militia.
/// </summary>
public class OrderCreateCityAssaultEncounter : OrderCreateEncounter
{
	public new static StaticString AuthenticationPath = "GameServer/OrderCreateCityAssaultEncounter";

	public OrderCreateCityAssaultEncounter(GameEntityGUID encounterGUID, GameEntityGUID attackerGUID, GameEntityGUID defenderGUID, GameEntityGUID cityGUID, GameEntityGUID militiaGUID, bool instant, bool canAttack, EncounterOptionChoice encounterOptionChoice) : base(encounterGUID, attackerGUID, defenderGUID, instant, canAttack, encounterOptionChoice)
	{
		this.CityGUID = cityGUID;
		this.MilitiaGUID = militiaGUID;
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID CityGUID { get; private set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID MilitiaGUID { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderCreateCityAssaultEncounter.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.CityGUID);
		writer.Write(this.MilitiaGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.CityGUID = reader.ReadUInt64();
		this.MilitiaGUID = reader.ReadUInt64();
	}
}
