/// <summary>
/// The empire's heroes and their skills.
/// </summary>
public class DepartmentOfEducation : Agency
{
	public DepartmentOfEducation(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}
}
