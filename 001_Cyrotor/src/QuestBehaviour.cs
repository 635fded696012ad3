/// <summary>
/// The behaviour that runs a quest for an empire.
/// </summary>
public class QuestBehaviour
{
}
