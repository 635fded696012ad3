/// <summary>
/// A feature of a tooltip: it shows a side of the tooltip's context, which comes first in its
/// parameters.
/// </summary>
public class GuiPanelFeature : GuiPanel
{
	protected object context;

	public override void Show(params object[] parameters)
	{
		this.context = (parameters.Length > 0) ? parameters[0] : null;
		base.Show(parameters);
	}
}
