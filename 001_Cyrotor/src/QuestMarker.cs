/// <summary>
/// A mark that a quest puts on the map.
/// </summary>
public class QuestMarker
{
}
