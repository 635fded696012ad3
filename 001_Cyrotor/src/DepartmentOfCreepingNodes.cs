/// <summary>
/// The empire's creeping nodes.
/// </summary>
public class DepartmentOfCreepingNodes : Agency
{
	public DepartmentOfCreepingNodes(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// Gets the empire's creeping node of that GUID, or null.
	/// </summary>
	public CreepingNode GetNodeByGUID(GameEntityGUID guid)
	{
		IGameEntity gameEntity;
		CreepingNode creepingNode = base.GameEntityRepositoryService.TryGetValue(guid, out gameEntity) ? (gameEntity as CreepingNode) : null;
		return (creepingNode != null && creepingNode.Empire == base.Empire) ? creepingNode : null;
	}
}
