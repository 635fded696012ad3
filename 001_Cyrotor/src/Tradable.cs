using System.IO;
using Cyrotor;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// Something for sale on the market: its category, quantity and the turns of its trading. The
/// price of a value is the category's multiple of it; a buyer pays the empire's sales taxes on
/// top, a seller loses them.
/// </summary>
public abstract class Tradable : ITradable, IXmlSerializable
{
	/// <summary>
	/// How much more a unit is worth per level: 10 %.
	/// </summary>
	public static readonly float UnitLevelMultiplier = 0.1f;

	public int EmpireExclusionBits { get; set; }

	public float Quantity { get; set; }

	public TradableCategoryDefinition TradableCategoryDefinition { get; set; }

	public int TurnWhenFirstPlacedOnMarket { get; set; }

	public int TurnWhenLastExchangedOnMarket { get; set; }

	public int TurnWhenLastHitOnMarket { get; set; }

	public ulong UID { get; set; }

	public static float GetUnitPrice(TradableCategoryDefinition tradableCategoryDefinition, float value)
	{
		return value * tradableCategoryDefinition.PriceMultiplier;
	}

	/// <summary>
	/// Adds the empire's sales tax rate to what a buyer pays, takes it from what a seller gets.
	/// </summary>
	public static float ApplySalesTaxes(float price, TradableTransactionType transactionType, Empire empire)
	{
		float rate = (empire == null) ? 0f : empire.GetPropertyValue(SimulationProperties.MarketSalesTaxRate);
		return (transactionType == TradableTransactionType.Buyout) ? (price * (1f + rate)) : (price * (1f - rate));
	}

	public bool IsTradableValid(Empire empire)
	{
		return empire != null && (this.EmpireExclusionBits & empire.Bits) == 0;
	}

	public float GetPriceWithSalesTaxes(TradableTransactionType transactionType, Empire empire)
	{
		return this.GetPriceWithSalesTaxes(transactionType, empire, this.Quantity);
	}

	public float GetPriceWithSalesTaxes(TradableTransactionType transactionType, Empire empire, float quantity)
	{
		return Tradable.ApplySalesTaxes(Tradable.GetUnitPrice(this.TradableCategoryDefinition, this.GetValue()) * quantity, transactionType, empire);
	}

	public abstract bool TryAllocateTo(Empire empire, float quantity, params object[] parameters);

	public abstract bool TryGetReferenceName(Empire empire, out string referenceName);

	public virtual void Serialize(BinaryWriter writer)
	{
		writer.Write(this.UID);
		writer.Write(this.Quantity);
		writer.Write(this.EmpireExclusionBits);
		writer.Write(this.TurnWhenFirstPlacedOnMarket);
		writer.Write(this.TurnWhenLastExchangedOnMarket);
		writer.Write(this.TurnWhenLastHitOnMarket);
	}

	public virtual void Deserialize(BinaryReader reader)
	{
		this.UID = reader.ReadUInt64();
		this.Quantity = reader.ReadSingle();
		this.EmpireExclusionBits = reader.ReadInt32();
		this.TurnWhenFirstPlacedOnMarket = reader.ReadInt32();
		this.TurnWhenLastExchangedOnMarket = reader.ReadInt32();
		this.TurnWhenLastHitOnMarket = reader.ReadInt32();
	}

	public virtual void ReadXml(XmlReader reader)
	{
		this.UID = reader.GetAttribute<ulong>("UID");
		this.Quantity = reader.GetAttribute<float>("Quantity");
		this.EmpireExclusionBits = reader.GetAttribute<int>("EmpireExclusionBits");
		reader.ReadStartElement();
	}

	public virtual void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("UID", this.UID);
		writer.WriteAttributeString<float>("Quantity", this.Quantity);
		writer.WriteAttributeString<int>("EmpireExclusionBits", this.EmpireExclusionBits);
	}

	/// <summary>
	/// The worth of one of this tradable, before the category's price.
	/// </summary>
	protected virtual float GetValue()
	{
		return 1f;
	}
}
