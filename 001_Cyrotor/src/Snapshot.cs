/// <summary>
/// The game's statistics at one moment, taken by name.
/// </summary>
public class Snapshot
{
}
