/// <summary>
/// The empire's creeping nodes.
/// </summary>
public class DepartmentOfCreepingNodes : Agency
{
	public DepartmentOfCreepingNodes(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}
}
