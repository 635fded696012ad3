using Cyrotor;

/// <summary>
/// A district improvement that a city builds; a wonder is one of the class of wonders.
/// </summary>
public class DistrictImprovementDefinition : DepartmentOfIndustry.ConstructibleElement
{
	public static readonly StaticString ReadOnlyWonderClass = new StaticString("DistrictImprovementWonder");
}
