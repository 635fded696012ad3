/// <summary>
/// A world cursor that places something on a tile.
/// </summary>
public class WorldPlacementCursor : WorldCursor
{
}
