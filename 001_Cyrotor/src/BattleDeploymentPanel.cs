/// <summary>
/// The battle screen's view while the contenders deploy their units. The units are deployed by
/// the server on their tiles, so there is nothing to cancel; the launch button starts the battle.
/// </summary>
public class BattleDeploymentPanel : GuiPanel
{
	public AgeControlButton LaunchButton;

	public Encounter Encounter { get; private set; }

	public void Bind(Encounter encounter)
	{
		this.Encounter = encounter;
	}

	public void Unbind()
	{
		this.Encounter = null;
	}

	public override bool HandleCancelRequest()
	{
		return false;
	}
}
