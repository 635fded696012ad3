using Cyrotor;

/// <summary>
/// An effect a season brings to the empires; its definition's name is a descriptor.
/// </summary>
public class SeasonEffect
{
	public static readonly StaticString SeasonEffectMovement2 = new StaticString("SeasonEffectMovement2");

	public SeasonEffect(SeasonEffectDefinition seasonEffectDefinition)
	{
		this.SeasonEffectDefinition = seasonEffectDefinition;
	}

	public SeasonEffectDefinition SeasonEffectDefinition { get; private set; }

	public StaticString Name
	{
		get
		{
			return this.SeasonEffectDefinition.Name;
		}
	}
}
