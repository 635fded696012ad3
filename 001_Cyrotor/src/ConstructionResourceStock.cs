using Cyrotor;

/// <summary>
/// A resource a city has put by for its constructions: what the constructions before one in the
/// queue leave of it.
/// </summary>
public class ConstructionResourceStock
{
	public ConstructionResourceStock(StaticString resourceName, float stock)
	{
		this.ResourceName = resourceName;
		this.Stock = stock;
	}

	public StaticString ResourceName { get; private set; }

	public float Stock { get; set; }
}
