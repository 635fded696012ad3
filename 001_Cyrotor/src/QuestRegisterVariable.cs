/// <summary>
/// A variable that a quest keeps while it runs.
/// </summary>
public class QuestRegisterVariable
{
	public int Value { get; set; }
}
