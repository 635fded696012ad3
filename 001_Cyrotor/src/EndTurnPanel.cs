/// <summary>
/// The panel whose button ends the turn; the battle screen locks it while it is shown.
/// </summary>
public class EndTurnPanel : GuiPanel
{
	public bool UserBattleLock { get; set; }
}
