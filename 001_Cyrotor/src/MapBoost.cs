/// <summary>
/// A boost placed on a tile of the map, which an army standing there takes.
/// </summary>
public class MapBoost
{
}
