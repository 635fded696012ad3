using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.View;

/// <summary>
/// Base of the cursors that place a district improvement of a city: they take the city and the
/// constructible from the activation parameters, and keep the first cursor target highlighted.
/// </summary>
public class DistrictImprovementWorldPlacementCursor : WorldPlacementCursor
{
	public DistrictImprovementWorldPlacementCursor()
	{
		base.AllowSelection = false;
		base.IsStatic = true;
		base.LayerMask = 1 << UnityEngine.LayerMask.NameToLayer(WorldPlacementCursor.LayerName);
	}

	public City City { get; private set; }

	public ConstructibleElement ConstructibleElement { get; private set; }

	protected CursorTarget HighlightedCursorTarget { get; private set; }

	protected override void OnCursorActivate(bool activate, params object[] parameters)
	{
		base.OnCursorActivate(activate, parameters);
		this.HighlightedCursorTarget = null;
		this.City = (activate && parameters != null) ? parameters.OfType<City>().FirstOrDefault() : null;
		this.ConstructibleElement = (activate && parameters != null) ? parameters.OfType<ConstructibleElement>().FirstOrDefault() : null;
		if (activate && (this.City == null || this.ConstructibleElement == null))
		{
			this.Back();
		}
	}

	protected override void OnHighlightChanged(CursorTarget[] cursorTargets, List<CursorTarget> highlightedCursorTargets)
	{
		base.OnHighlightChanged(cursorTargets, highlightedCursorTargets);
		this.HighlightedCursorTarget = highlightedCursorTargets.FirstOrDefault();
	}

	/// <summary>
	/// What any placement cursor does on a click, without the district cursor's own handling.
	/// </summary>
	protected void WorldPlacementCursorOnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
	}
}
