/// <summary>
/// The empire's constructions.
/// </summary>
public class DepartmentOfIndustry : Agency
{
	public DepartmentOfIndustry(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// A constructible of the industry: something a city builds.
	/// </summary>
	public class ConstructibleElement : global::ConstructibleElement
	{
	}
}
