/// <summary>
/// A modal panel of the active player: it shows over the screens until it is closed.
/// </summary>
public class GuiPlayerControllerModalPanel : GuiPlayerControllerPanel
{
}
