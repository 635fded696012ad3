/// <summary>
/// A constructible in a construction queue, with the turns it has taken. One that stands on a
/// tile is a game entity of the registry while it waits in its queue.
/// </summary>
public class Construction : IGameEntity
{
	public Construction(ConstructibleElement constructibleElement)
	{
		this.ConstructibleElement = constructibleElement;
	}

	public Construction(GameEntityGUID guid, ConstructibleElement constructibleElement) : this(constructibleElement)
	{
		this.GUID = guid;
	}

	public GameEntityGUID GUID { get; private set; }

	public ConstructibleElement ConstructibleElement { get; private set; }

	/// <summary>
	/// Gets or sets the tile where the construction stands, when it stands on one.
	/// </summary>
	public WorldPosition WorldPosition { get; set; } = WorldPosition.Invalid;
}
