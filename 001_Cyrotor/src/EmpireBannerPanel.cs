/// <summary>
/// The banner of the player's empire, over the world map; shown with Full, in full.
/// </summary>
public class EmpireBannerPanel : GuiPanel
{
	public const string Full = "Full";
}
