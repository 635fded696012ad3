/// <summary>
/// The battle screen's message of the encounter's state.
/// </summary>
public class BattleStateMessagePanel : GuiPanel
{
	public Encounter Encounter { get; private set; }

	public void Bind(Encounter encounter)
	{
		this.Encounter = encounter;
	}
}
