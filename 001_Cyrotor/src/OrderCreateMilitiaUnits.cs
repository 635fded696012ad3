using Cyrotor;

/// <summary>
/// Raises militia units in a city, one per GUID.
/// </summary>
public class OrderCreateMilitiaUnits : OrderMilitiaUnits
{
	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderCreateMilitiaUnits";

	public OrderCreateMilitiaUnits(int empireIndex) : base(empireIndex)
	{
	}

	public override StaticString Path
	{
		get
		{
			return OrderCreateMilitiaUnits.AuthenticationPath;
		}
	}
}
