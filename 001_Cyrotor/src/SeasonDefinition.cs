using Cyrotor;

/// <summary>
/// What a season is: its type (summer, winter, heat wave).
/// </summary>
public class SeasonDefinition
{
	public SeasonDefinition(StaticString seasonType)
	{
		this.SeasonType = seasonType;
	}

	public StaticString SeasonType { get; private set; }
}
