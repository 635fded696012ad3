/// <summary>
/// Sends one solitary unit from a city into a new army through the garrison order, passing its id
/// as a one-element array, with no leader and both checks on, but under its own path.
/// </summary>
public class OrderTransferSolitaryUnitToNewArmy : OrderTransferGarrisonToNewArmy
{
	public OrderTransferSolitaryUnitToNewArmy(int empireIndex, GameEntityGUID cityGuid, GameEntityGUID transferedUnitGuid, WorldPosition armyPosition, StaticString tag) : base(empireIndex, cityGuid, new GameEntityGUID[]
	{
		transferedUnitGuid
	}, armyPosition, tag, false, true, true)
	{
	}

	public new static StaticString AuthenticationPath = "DepartmentOfDefense/OrderTransferSolitaryUnitToNewArmy";

	public override StaticString Path
	{
		get
		{
			return OrderTransferSolitaryUnitToNewArmy.AuthenticationPath;
		}
	}
}
