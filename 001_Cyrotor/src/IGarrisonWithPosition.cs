/// <summary>
/// A garrison that stands on a tile.
/// </summary>
public interface IGarrisonWithPosition : IGarrison, IWorldPositionable
{
}
