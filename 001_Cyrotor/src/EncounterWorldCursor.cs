/// <summary>
/// The world cursor of an encounter that the player watches.
/// </summary>
public class EncounterWorldCursor : WorldCursor
{
}
