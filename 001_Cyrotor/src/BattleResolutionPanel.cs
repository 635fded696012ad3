/// <summary>
/// The battle screen's view while a round is fought.
/// </summary>
public class BattleResolutionPanel : GuiPanel
{
	public Encounter Encounter { get; private set; }

	public void Bind(Encounter encounter)
	{
		this.Encounter = encounter;
	}

	public void Unbind()
	{
		this.Encounter = null;
	}
}
