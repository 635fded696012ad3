using System.Linq;
using Cyrotor.Unity.Framework;

/// <summary>
/// The world cursor of a selected district of a city: while it is the current cursor, the GUI
/// service shows the city screen bound to the district's city.
/// </summary>
public class DistrictWorldCursor : WorldCursor
{
	protected override void OnCursorActivate(bool activate, params object[] parameters)
	{
		base.OnCursorActivate(activate, parameters);
		IGuiService guiService = Services.GetService<IGuiService>();
		if (!activate)
		{
			guiService.Hide(typeof(MetaPanelCity));
		}
		else if (parameters.OfType<City>().Any())
		{
			guiService.Show(typeof(MetaPanelCity), parameters.OfType<City>().First());
		}
	}
}
