/// <summary>
/// The panel where the empire researches the kaiju's technologies, opened over the kaiju screen.
/// </summary>
public class KaijuResearchModalPanel : GuiPanel
{
}
