/// <summary>
/// A screen of the active player: it takes the whole GUI while it shows.
/// </summary>
public class GuiPlayerControllerScreen : GuiPlayerControllerPanel
{
	/// <summary>
	/// Gets or sets whether the world behind is captured and dimmed while the screen shows.
	/// </summary>
	public bool EnableCaptureBackgroundOnShow { get; set; }

	/// <summary>
	/// Gets or sets whether the menu's audio layer plays while the screen shows.
	/// </summary>
	public bool EnableMenuAudioLayer { get; set; }

	/// <summary>
	/// Gets or sets whether the screen can be reached from the navigation bar.
	/// </summary>
	public bool EnableNavigation { get; set; }
}
