/// <summary>
/// Something that stands on a tile of the world.
/// </summary>
public interface IWorldPositionable
{
	WorldPosition WorldPosition { get; }
}
