using System.Linq;
using Cyrotor.Unity.Framework;

/// <summary>
/// The world cursor of a selected kaiju: while it is the current cursor, the GUI service shows
/// the kaiju screen bound to the kaiju.
/// </summary>
public class KaijuWorldCursor : WorldCursor
{
	protected override void OnCursorActivate(bool activate, params object[] parameters)
	{
		base.OnCursorActivate(activate, parameters);
		IGuiService guiService = Services.GetService<IGuiService>();
		if (!activate)
		{
			guiService.Hide(typeof(MetaPanelKaiju));
		}
		else if (parameters.OfType<Kaiju>().Any())
		{
			guiService.Show(typeof(MetaPanelKaiju), parameters.OfType<Kaiju>().First());
		}
	}
}
