using Cyrotor.Unity.Framework;

/// <summary>
/// The market: the unit designs and units on sale, found by barcode and GUID.
/// </summary>
public interface ITradeManagementService : IService
{
	bool TryRetrieveUnitDesign(ulong barcode, out UnitDesign unitDesign);

	bool TryRetrieveUnit(GameEntityGUID guid, out Unit unit);
}
