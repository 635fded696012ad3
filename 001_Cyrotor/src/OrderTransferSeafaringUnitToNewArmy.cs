/// <summary>
/// Moves one seafaring unit out of a city into a new army by wrapping its id in a one-element array
/// for the garrison order, with no leader and both checks enabled, but under its own path.
/// </summary>
public class OrderTransferSeafaringUnitToNewArmy : OrderTransferGarrisonToNewArmy
{
	public OrderTransferSeafaringUnitToNewArmy(int empireIndex, GameEntityGUID cityGuid, GameEntityGUID transferedUnitGuid, WorldPosition armyPosition, StaticString tag) : base(empireIndex, cityGuid, new GameEntityGUID[]
	{
		transferedUnitGuid
	}, armyPosition, tag, false, true, true)
	{
	}

	public new static StaticString AuthenticationPath = "DepartmentOfDefense/OrderTransferSeafaringUnitToNewArmy";

	public override StaticString Path
	{
		get
		{
			return OrderTransferSeafaringUnitToNewArmy.AuthenticationPath;
		}
	}
}
