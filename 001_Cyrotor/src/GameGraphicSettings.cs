/// <summary>
/// The player's graphic settings.
/// </summary>
public class GameGraphicSettings
{
	public GameGraphicSettings()
	{
		this.UseGOTEffect = true;
	}

	/// <summary>
	/// Gets or sets whether models grow out of the terrain as they appear and sink as they go.
	/// </summary>
	public bool UseGOTEffect { get; set; }
}
