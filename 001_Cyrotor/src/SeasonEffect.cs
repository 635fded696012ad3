using Cyrotor;

/// <summary>
/// An effect a season brings to the empires; its name is a descriptor.
/// </summary>
public class SeasonEffect
{
	public static readonly StaticString SeasonEffectMovement2 = new StaticString("SeasonEffectMovement2");

	public SeasonEffect(StaticString name)
	{
		this.Name = name;
	}

	public StaticString Name { get; private set; }
}
