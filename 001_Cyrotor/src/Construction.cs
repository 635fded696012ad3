/// <summary>
/// A constructible in a construction queue, with the turns it has taken.
/// </summary>
public class Construction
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
}
