/// <summary>
/// A world cursor that places something on a tile.
/// </summary>
public class WorldPlacementCursor : WorldCursor
{
	/// <summary>
	/// The layer of the tiles that a placement cursor picks.
	/// </summary>
	public static readonly string LayerName = "WorldPlacementCursor";
}
