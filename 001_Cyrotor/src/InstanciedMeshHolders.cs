/// <summary>
/// The meshes that a world view technique draws as instances; nothing is drawn.
/// </summary>
public class InstanciedMeshHolders
{
}
