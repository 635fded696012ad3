/// <summary>
/// The empire's plans and boosters.
/// </summary>
public class DepartmentOfPlanificationAndDevelopment : Agency
{
	public DepartmentOfPlanificationAndDevelopment(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}
}
