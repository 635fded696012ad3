/// <summary>
/// The banner of the game's screens: it knows which screen shows.
/// </summary>
public class ControlBanner : GuiPanel
{
	/// <summary>
	/// Gets the screen that shows, or null.
	/// </summary>
	public GameScreenType? CurrentScreen { get; private set; }

	public void OnShowScreen(GameScreenType gameScreenType)
	{
		this.CurrentScreen = gameScreenType;
	}

	public void OnHideScreen(GameScreenType gameScreenType)
	{
		if (this.CurrentScreen == gameScreenType)
		{
			this.CurrentScreen = null;
		}
	}
}
