/// <summary>
/// Shows an encounter in the world view.
/// </summary>
public class WorldEncounter : WorldEntity
{
}
