using System.Collections.Generic;
using Cyrotor.Unity.Framework;

/// <summary>
/// The market: the units on sale and their designs, found by GUID and barcode.
/// </summary>
public interface ITradeManagementService : IService
{
	IEnumerable<TradableUnit> TradableUnits { get; }

	bool TryGetTradableUnit(GameEntityGUID guid, out TradableUnit tradableUnit);

	bool TryRetrieveUnitDesign(ulong barcode, out UnitDesign unitDesign);

	bool TryRetrieveUnit(GameEntityGUID guid, out Unit unit);

	void RemoveTradable(TradableUnit tradableUnit);
}
