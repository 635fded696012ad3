/// <summary>
/// A constructible in a construction queue, with the turns it has taken.
/// </summary>
public class Construction
{
	public Construction(ConstructibleElement constructibleElement)
	{
		this.ConstructibleElement = constructibleElement;
	}

	public ConstructibleElement ConstructibleElement { get; private set; }

	/// <summary>
	/// Gets or sets the tile where the construction stands, when it stands on one.
	/// </summary>
	public WorldPosition WorldPosition { get; set; } = WorldPosition.Invalid;
}
