/// <summary>
/// The empire's creeping nodes.
/// </summary>
public class DepartmentOfCreepingNodes : Agency
{
	public DepartmentOfCreepingNodes(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// Gets the empire's node of that GUID, or null.
	/// </summary>
	public CreepingNode GetNodeByGUID(GameEntityGUID guid)
	{
		CreepingNode node;
		return (base.GameEntityRepositoryService.TryGetValue<CreepingNode>(guid, out node) && node.Empire == base.Empire) ? node : null;
	}
}
