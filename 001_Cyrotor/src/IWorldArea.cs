/// <summary>
/// An area made of tiles of the world.
/// </summary>
public interface IWorldArea
{
}
