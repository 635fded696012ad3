/// <summary>
/// The node of a quest's behaviour tree that waits for a talk with a sea fortress.
/// </summary>
public class QuestBehaviourTreeNode_Decorator_NavalTalk
{
	/// <summary>
	/// The name of the interaction that the node waits for.
	/// </summary>
	public static readonly string InteractionName = "NavalTalk";
}
