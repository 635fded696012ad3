using System;
using System.Collections.Generic;

/// <summary>
/// A panel that lists the units of a garrison, of which the player selects some; the actions on
/// selected units follow the selection.
/// </summary>
public class UnitListPanel : GuiPanel
{
	public UnitListPanel()
	{
		this.SelectUnits = new List<Unit>();
	}

	public event EventHandler SelectionChange;

	/// <summary>
	/// Gets the units that the player has selected.
	/// </summary>
	public List<Unit> SelectUnits { get; private set; }
}
