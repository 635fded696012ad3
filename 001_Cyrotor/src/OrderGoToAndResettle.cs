/// <summary>
/// A colonize order sent under its own path. It hides the inherited AuthenticationPath with new and
/// overrides Path, while packing exactly the same fields as OrderGoToAndColonize.
/// </summary>
public class OrderGoToAndResettle : OrderGoToAndColonize
{
    public OrderGoToAndResettle(int empireIndex, GameEntityGUID armyGuid, Cyrotor.StaticString armyActionName, WorldPath worldPath)
        : base(empireIndex, armyGuid, armyActionName, worldPath)
    {
    }

    public new static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTransportation/OrderGoToAndResettle");

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGoToAndResettle.AuthenticationPath;
        }
    }
}
