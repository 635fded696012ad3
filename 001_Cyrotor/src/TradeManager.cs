using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// The market: it holds the units on sale, a unit of each mercenary design of the unit design
/// database, each with its tradable; the units on sale are not game entities until bought. Its
/// XML holds the tradables on sale.
/// </summary>
public class TradeManager : GameAncillary, IService, ITradeManagementService, IXmlSerializable
{
	private readonly List<TradableUnit> tradableUnits = new List<TradableUnit>();

	private readonly Dictionary<ulong, Unit> units = new Dictionary<ulong, Unit>();

	private IGameEntityRepositoryService gameEntityRepositoryService;

	public IEnumerable<TradableUnit> TradableUnits
	{
		get
		{
			return this.tradableUnits;
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return base.BindService<IGameEntityRepositoryService>(serviceContainer, (IGameEntityRepositoryService service) => this.gameEntityRepositoryService = service);
		serviceContainer.AddService<ITradeManagementService>(this);
	}

	public override IEnumerator OnWorldLoaded(World world)
	{
		yield return base.OnWorldLoaded(world);
		foreach (UnitDesign unitDesign in Databases.GetDatabase<UnitDesign>(true).Where((UnitDesign match) => match.Tags.Contains(TradableUnit.ReadOnlyMercenary)))
		{
			GameEntityGUID guid = this.gameEntityRepositoryService.GenerateGUID();
			this.AddTradableUnit(new TradableUnit
			{
				UID = guid,
				Barcode = unitDesign.Barcode,
				GameEntityGUID = guid,
				Quantity = 1f
			});
		}
	}

	/// <summary>
	/// A saved game's market holds the units that were on sale when it was saved, in place of
	/// those made as the world was loaded.
	/// </summary>
	public void ReadXml(XmlReader reader)
	{
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement();
		this.tradableUnits.Clear();
		this.units.Clear();
		for (int index = 0; index < count; index++)
		{
			this.AddTradableUnit(reader.ReadElementSerializable<TradableUnit>());
		}
	}

	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString<int>("Count", this.tradableUnits.Count);
		foreach (TradableUnit tradableUnit in this.tradableUnits)
		{
			TradableUnit value = tradableUnit;
			writer.WriteElementSerializable(ref value);
		}
	}

	public bool TryGetTradableUnit(GameEntityGUID guid, out TradableUnit tradableUnit)
	{
		tradableUnit = this.tradableUnits.FirstOrDefault((TradableUnit match) => match.GameEntityGUID == guid);
		return tradableUnit != null;
	}

	public bool TryRetrieveUnit(GameEntityGUID guid, out Unit unit)
	{
		return this.units.TryGetValue(guid, out unit);
	}

	public bool TryRetrieveUnitDesign(ulong barcode, out UnitDesign unitDesign)
	{
		unitDesign = this.units.Values.Select((Unit unit) => unit.UnitDesign).FirstOrDefault((UnitDesign match) => match.Barcode == barcode);
		return unitDesign != null;
	}

	/// <summary>
	/// A unit that was bought leaves the market.
	/// </summary>
	public void RemoveTradable(TradableUnit tradableUnit)
	{
		this.tradableUnits.Remove(tradableUnit);
		this.units.Remove(tradableUnit.GameEntityGUID);
	}

	/// <summary>
	/// A unit of the tradable's design goes on sale, under the tradable's GUID.
	/// </summary>
	private void AddTradableUnit(TradableUnit tradableUnit)
	{
		tradableUnit.TradableCategoryDefinition = Databases.GetDatabase<TradableCategoryDefinition>(true).GetValue(TradableUnit.ReadOnlyCategory);
		UnitDesign unitDesign = Databases.GetDatabase<UnitDesign>(true).First((UnitDesign match) => match.Barcode == tradableUnit.Barcode);
		this.units.Add(tradableUnit.GameEntityGUID, DepartmentOfDefense.CreateUnitByDesign(tradableUnit.GameEntityGUID, unitDesign));
		this.tradableUnits.Add(tradableUnit);
	}
}
