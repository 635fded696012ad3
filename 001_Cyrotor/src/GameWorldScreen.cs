/// <summary>
/// The screen of the world map, under the other panels.
/// </summary>
public class GameWorldScreen : GuiPanel
{
}
