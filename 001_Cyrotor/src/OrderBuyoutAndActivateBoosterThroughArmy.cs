/*
 * Carries an army's request to buy out boosters and activate them on a city, sent as a binary
 * message. Pack writes the fields in one fixed order and Unpack reads them back into the same
 * properties in that order: city empire index, city GUID, army GUID, action name, action points,
 * cooldown, then a count and each declaration's name and GUID. A change to either method must be
 * matched in the other. The constructor sets only the city and the declarations; the army, its
 * action and its costs are given afterwards through their setters.
 */
using System.IO;
using System.Linq;
using Cyrotor;

/// <summary>
/// An army buys out boosters and activates them on a city of its empire or of a friend's, for an
/// army action: the army spends the action's points and the action cools down.
/// </summary>
public class OrderBuyoutAndActivateBoosterThroughArmy : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfPlanificationAndDevelopment/OrderBuyoutAndActivateBoosterThroughArmy";

	public OrderBuyoutAndActivateBoosterThroughArmy(int empireIndex, int cityEmpireIndex, GameEntityGUID cityGUID, OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration[] boosterDeclarations) : base(empireIndex)
	{
		this.CityEmpireIndex = cityEmpireIndex;
		this.CityGUID = cityGUID;
		this.BoosterDeclarations = boosterDeclarations;
		// The action name starts as the empty static string rather than null, because Pack calls
		// ToString on it.
		this.ArmyActionName = StaticString.Empty;
	}

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID ArmyGUID { get; set; }

	[Order.Flow(Order.Control.Client)]
	public float ArmyActionCooldownDuration { get; set; }

	[Order.Flow(Order.Control.Client)]
	public StaticString ArmyActionName { get; set; }

	[Order.Flow(Order.Control.Client)]
	public OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration[] BoosterDeclarations { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public int CityEmpireIndex { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID CityGUID { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public float NumberOfActionPointsToSpend { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderBuyoutAndActivateBoosterThroughArmy.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.CityEmpireIndex);
		writer.Write(this.CityGUID);
		writer.Write(this.ArmyGUID);
		writer.Write(this.ArmyActionName.ToString());
		writer.Write(this.NumberOfActionPointsToSpend);
		writer.Write(this.ArmyActionCooldownDuration);
		// The count goes ahead of the pairs so that Unpack knows how many to read; the array must
		// not be null when packing.
		writer.Write(this.BoosterDeclarations.Length);
		foreach (OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration boosterDeclaration in this.BoosterDeclarations)
		{
			writer.Write(boosterDeclaration.BoosterDefinitionName.ToString());
			writer.Write(boosterDeclaration.BoosterGUID);
		}
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.CityEmpireIndex = reader.ReadInt32();
		this.CityGUID = reader.ReadUInt64();
		this.ArmyGUID = reader.ReadUInt64();
		this.ArmyActionName = reader.ReadString();
		this.NumberOfActionPointsToSpend = reader.ReadSingle();
		this.ArmyActionCooldownDuration = reader.ReadSingle();
		// Select runs once for each index in the range, reading one name and then one GUID in
		// stream order, and ToArray makes every read happen here, before the reader moves on.
		this.BoosterDeclarations = Enumerable.Range(0, reader.ReadInt32()).Select((int index) => new OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration(reader.ReadString(), reader.ReadUInt64())).ToArray();
	}

	/// <summary>
	/// A booster to buy out and activate, and the GUID of the booster it makes (given by the
	/// server).
	/// </summary>
	public class BoosterDeclaration
	{
		public BoosterDeclaration(StaticString boosterDefinitionName, GameEntityGUID boosterGUID)
		{
			this.BoosterDefinitionName = boosterDefinitionName;
			this.BoosterGUID = boosterGUID;
		}

		public StaticString BoosterDefinitionName { get; private set; }

		public GameEntityGUID BoosterGUID { get; private set; }
	}
}
