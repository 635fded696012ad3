/// <summary>
/// A boost placed on a tile of the map, which an army standing there takes.
/// </summary>
public class MapBoost
{
	/// <summary>
	/// Gets or sets whether an army may still take the boost.
	/// </summary>
	public bool IsBuffAvailable { get; set; }

	public MapBoostDefinition MapBoostDefinition { get; set; }

	public WorldPosition WorldPosition { get; set; }
}
