/// <summary>
/// The battle screen's result of an attack: between the selected unit of the player's side and
/// the one of the other side.
/// </summary>
public class AttackResultPanel : GuiPanel
{
	public WorldBattleUnit Attacker { get; set; }

	public WorldBattleUnit Defender { get; set; }
}
