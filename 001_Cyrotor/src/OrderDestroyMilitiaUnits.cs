using Cyrotor;

/// <summary>
/// Disbands the militia units of a city that the GUIDs name.
/// </summary>
public class OrderDestroyMilitiaUnits : OrderMilitiaUnits
{
	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderDestroyMilitiaUnits";

	public OrderDestroyMilitiaUnits(int empireIndex) : base(empireIndex)
	{
	}

	public override StaticString Path
	{
		get
		{
			return OrderDestroyMilitiaUnits.AuthenticationPath;
		}
	}
}
