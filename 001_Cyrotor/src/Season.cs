using Cyrotor;

/// <summary>
/// A season of the game: summer or winter, from a turn to a turn.
/// </summary>
public class Season
{
	public static readonly StaticString ReadOnlySummer = new StaticString("Summer");

	public static readonly StaticString ReadOnlyWinter = new StaticString("Winter");

	public static readonly StaticString ReadOnlyHeatWave = new StaticString("HeatWave");

	public Season(StaticString seasonType, int startTurn, int endTurn)
	{
		this.SeasonDefinition = new SeasonDefinition(seasonType);
		this.StartTurn = startTurn;
		this.EndTurn = endTurn;
	}

	public SeasonDefinition SeasonDefinition { get; private set; }

	public int StartTurn { get; private set; }

	public int EndTurn { get; private set; }

	public override string ToString()
	{
		return string.Format("{0} (turns {1} to {2})", this.SeasonDefinition.SeasonType, this.StartTurn, this.EndTurn);
	}
}
