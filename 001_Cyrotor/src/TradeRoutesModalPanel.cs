/// <summary>
/// The modal panel of the empire's trade routes.
/// </summary>
public class TradeRoutesModalPanel : GuiPanel
{
}
