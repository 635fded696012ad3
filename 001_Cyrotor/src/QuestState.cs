/// <summary>
/// The state of a quest, or of one of its steps.
/// </summary>
public enum QuestState
{
	InProgress,
	Completed,
	Failed
}
