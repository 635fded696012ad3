using System.Linq;

/// <summary>
/// The panel that asks the player to declare war on an empire, before an action that needs war
/// against it: the empire and the action come with the show.
/// </summary>
public class WarDeclarationModalPanel : GuiPanel
{
	public Empire Empire { get; private set; }

	public string ArmyActionName { get; private set; }

	public override void Show(params object[] parameters)
	{
		this.Empire = parameters.OfType<Empire>().FirstOrDefault();
		this.ArmyActionName = parameters.OfType<string>().FirstOrDefault();
		base.Show(parameters);
	}
}
