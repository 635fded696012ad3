using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// The empire's resources: each is a property of the empire, its stock.
/// </summary>
public class DepartmentOfTheTreasury : Agency
{
	public DepartmentOfTheTreasury(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// Whether an empire meets all the prerequisites of a constructible.
	/// </summary>
	public static bool CheckConstructiblePrerequisites(Cyrotor.Unity.Game.Empire empire, ConstructibleElement constructibleElement, ConstructionFlags flags)
	{
		return constructibleElement.Prerequisites == null || constructibleElement.Prerequisites.All((Cyrotor.Unity.Simulation.Advanced.Prerequisite prerequisite) => prerequisite.Check(empire.SimulationObject));
	}

	/// <summary>
	/// Gets the stock of a resource, a property of the given object.
	/// </summary>
	public bool TryGetResourceStockValue(SimulationObject simulationObject, StaticString resourceName, out float value, bool silent = false)
	{
		value = 0f;
		if (simulationObject.GetProperty(resourceName) == null)
		{
			if (!silent)
			{
				Diagnostics.LogWarning("No stock of resource '{0}' on '{1}'.", resourceName, simulationObject.Name);
			}
			return false;
		}
		value = simulationObject.GetPropertyValue(resourceName);
		return true;
	}

	/// <summary>
	/// Whether the empire's stock of a resource can take a transfer of that amount: a negative
	/// amount is taken from it, and the stock may not go below zero.
	/// </summary>
	public bool IsTransferOfResourcePossible(Empire empire, StaticString resourceName, ref float amount)
	{
		float stock;
		return this.TryGetResourceStockValue(empire.SimulationObject, resourceName, out stock, true) && stock + amount >= 0f;
	}

	public bool CanAfford(float cost, StaticString resourceName)
	{
		float stock;
		return this.TryGetResourceStockValue(base.Empire.SimulationObject, resourceName, out stock, true) && stock >= cost;
	}

	/// <summary>
	/// A unit on sale may be bought by an empire that can pay its price, taxes included.
	/// </summary>
	private bool BuyoutTradableUnitPreprocessor(OrderBuyoutTradableUnit order)
	{
		ITradeManagementService tradeManagementService = base.GameService.Game.Services.GetService<ITradeManagementService>();
		TradableUnit tradableUnit;
		Unit unit;
		if (tradeManagementService == null || !tradeManagementService.TryGetTradableUnit(order.UnitGUID, out tradableUnit) || !tradableUnit.IsTradableValid((Empire)base.Empire) || !tradeManagementService.TryRetrieveUnit(order.UnitGUID, out unit))
		{
			Diagnostics.LogWarning("Order preprocessing failed because the unit (guid = {0:X8}) is not on sale.", order.UnitGUID);
			return false;
		}
		order.Price = TradableUnit.GetPriceWithSalesTaxes(unit, TradableTransactionType.Buyout, (Empire)base.Empire, 1f);
		if (!this.CanAfford(order.Price, DepartmentOfTheTreasury.Resources.EmpireMoney))
		{
			Diagnostics.LogWarning("Order preprocessing failed because the empire cannot pay {0} for the unit.", order.Price);
			return false;
		}
		return true;
	}

	/// <summary>
	/// The unit goes to the buyer, who pays its price; it leaves the market.
	/// </summary>
	private void BuyoutTradableUnitProcessor(OrderBuyoutTradableUnit order)
	{
		ITradeManagementService tradeManagementService = base.GameService.Game.Services.GetService<ITradeManagementService>();
		TradableUnit tradableUnit;
		if (tradeManagementService.TryGetTradableUnit(order.UnitGUID, out tradableUnit) && tradableUnit.TryAllocateTo((Empire)base.Empire, 1f))
		{
			tradeManagementService.RemoveTradable(tradableUnit);
			this.AddResource(DepartmentOfTheTreasury.Resources.EmpireMoney, -order.Price);
		}
	}

	/// <summary>
	/// An amount of a resource is added to the empire's stock, or taken from it while it lasts.
	/// </summary>
	private bool TransferResourcesPreprocessor(OrderTransferResources order)
	{
		float stock;
		if (!this.TryGetResourceStockValue(base.Empire.SimulationObject, order.ResourceName, out stock, false) || stock + order.Amount < 0f)
		{
			Diagnostics.LogWarning("Order preprocessing failed because the empire's stock of '{0}' cannot take {1}.", order.ResourceName, order.Amount);
			return false;
		}
		return true;
	}

	private void TransferResourcesProcessor(OrderTransferResources order)
	{
		this.AddResource(order.ResourceName, order.Amount);
	}

	/// <summary>
	/// A transfer through an infiltrated city is an action of the empire's spy there: it meets
	/// the city's anti-spy check.
	/// </summary>
	private bool TransferResourcesByInfiltrationPreprocessor(OrderTransferResourcesByInfiltration order)
	{
		return this.TransferResourcesPreprocessor(order) && base.Empire.GetAgency<DepartmentOfIntelligence>().PreprocessInfiltrationOrder(order);
	}

	private void TransferResourcesByInfiltrationProcessor(OrderTransferResourcesByInfiltration order)
	{
		this.TransferResourcesProcessor(order);
		base.Empire.GetAgency<DepartmentOfIntelligence>().ProcessInfiltrationOrder(order, order.Amount);
	}

	public void AddResource(StaticString resourceName, float amount)
	{
		base.Empire.SetPropertyBaseValue(resourceName, base.Empire.GetPropertyBaseValue(resourceName) + amount);
		base.Empire.Refresh(false);
	}

	/// <summary>
	/// The names of the resources.
	/// </summary>
	public static class Resources
	{
		public static readonly StaticString EmpireMoney = new StaticString("EmpireMoney");

		public static readonly StaticString Lavapool = new StaticString("Lavapool");

		public static readonly StaticString CityGrowth = new StaticString("CityGrowth");

		public static readonly StaticString ActionPoint = new StaticString("ActionPoint");

		public static readonly StaticString QueuedFreeBorough = new StaticString("QueuedFreeBorough");

		public static readonly StaticString Orb = new StaticString("Orb");
	}
}
