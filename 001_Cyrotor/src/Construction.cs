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
}
