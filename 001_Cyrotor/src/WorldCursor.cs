using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.View;

/// <summary>
/// Base of the world view's cursors: what a click on the world map does. Activated, it takes the
/// cursor target service and the world view technique's global positionning; it keeps the cursor
/// target that is selected.
/// </summary>
public class WorldCursor : Cyrotor.Unity.View.Cursor
{
	/// <summary>
	/// Gets or sets the region that the world cursors show as selected, if any.
	/// </summary>
	public static Region SelectedRegion { get; set; }

	protected ICursorTargetService CursorTargetService { get; private set; }

	protected IGlobalPositionningService GlobalPositionningService { get; private set; }

	protected CursorTarget Selection { get; set; }

	protected override void OnCursorActivate(bool activate, params object[] parameters)
	{
		base.OnCursorActivate(activate, parameters);
		if (activate)
		{
			this.OnCursorActivate(parameters);
		}
		else
		{
			this.OnCursorDeactivate();
		}
	}

	protected virtual void OnCursorActivate(params object[] parameters)
	{
		this.CursorTargetService = Services.GetService<ICursorTargetService>();
		WorldView worldView = Services.GetService<IViewService>().FindByType(typeof(WorldView)) as WorldView;
		this.GlobalPositionningService = (worldView == null || worldView.CurrentWorldViewTechnique == null) ? null : worldView.CurrentWorldViewTechnique.GetService<IGlobalPositionningService>();
	}

	protected virtual void OnCursorDeactivate()
	{
	}

	protected override void OnSelectionChanged(CursorTarget[] cursorTargets, List<CursorTarget> selectedCursorTargets)
	{
		base.OnSelectionChanged(cursorTargets, selectedCursorTargets);
		this.Selection = selectedCursorTargets.FirstOrDefault();
	}
}
