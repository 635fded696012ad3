/// <summary>
/// The world cursor of a selected creeping node.
/// </summary>
public class CreepingNodeWorldCursor : WorldCursor
{
	/// <summary>
	/// An empire may select a creeping node of its own.
	/// </summary>
	public static bool CheckWhetherCanSelectCreepingNode(Empire empire, CreepingNode creepingNode)
	{
		return empire != null && creepingNode != null && creepingNode.Empire != null && creepingNode.Empire.Index == empire.Index;
	}
}
