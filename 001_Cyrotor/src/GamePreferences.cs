/// <summary>
/// The player's preferences for the game.
/// </summary>
public class GamePreferences
{
	public GamePreferences()
	{
		this.GameGraphicSettings = new GameGraphicSettings();
	}

	public GameGraphicSettings GameGraphicSettings { get; private set; }
}
