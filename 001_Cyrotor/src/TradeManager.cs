using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// The market: it holds the units on sale, a unit of each mercenary design of the unit design
/// database, each with its tradable; the units on sale are not game entities until bought.
/// </summary>
public class TradeManager : GameAncillary, IService, ITradeManagementService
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
		TradableCategoryDefinition category = Databases.GetDatabase<TradableCategoryDefinition>(true).GetValue(TradableUnit.ReadOnlyCategory);
		foreach (UnitDesign unitDesign in Databases.GetDatabase<UnitDesign>(true).Where((UnitDesign match) => match.Tags.Contains(TradableUnit.ReadOnlyMercenary)))
		{
			Unit unit = DepartmentOfDefense.CreateUnitByDesign(this.gameEntityRepositoryService.GenerateGUID(), unitDesign);
			this.units.Add(unit.GUID, unit);
			this.tradableUnits.Add(new TradableUnit
			{
				UID = unit.GUID,
				Barcode = unitDesign.Barcode,
				GameEntityGUID = unit.GUID,
				Quantity = 1f,
				TradableCategoryDefinition = category
			});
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
}
