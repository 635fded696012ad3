using System.Collections;

/// <summary>
/// The banner of the player's empire, shown in one of its modes.
/// </summary>
public class EmpireBannerPanel : GuiPanel
{
	public static readonly string Full = "Full";

	public string Mode { get; private set; }

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.Mode = (parameters.Length > 0) ? (parameters[0] as string) : EmpireBannerPanel.Full;
	}
}
