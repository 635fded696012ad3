using System;
using System.Linq;

/// <summary>
/// Base of the cursors that an army action opens: it takes the army (or its world entity) and the
/// action from the activation parameters, and backs out when the army enters an encounter.
/// </summary>
public class ArmyActionWorldCursor : Cyrotor.Unity.View.ArmyWorldCursor
{
	public ArmyAction ArmyAction { get; set; }

	protected override void OnCursorActivate(bool activate, params object[] parameters)
	{
		if (!activate)
		{
			this.OnCursorDeactivate();
			base.OnCursorActivate(false, parameters);
			return;
		}
		base.OnCursorActivate(true, parameters);
		if (this.Army == null && parameters != null)
		{
			this.Army = parameters.OfType<Army>().FirstOrDefault();
		}
		this.OnCursorActivate(parameters);
	}

	protected virtual void OnCursorActivate(params object[] parameters)
	{
		if (this.Army == null)
		{
			this.Back();
			return;
		}
		if (parameters != null && this.ArmyAction == null)
		{
			this.ArmyAction = parameters.OfType<ArmyAction>().FirstOrDefault();
		}
		this.Army.EncounterChange += this.Army_EncounterChange;
	}

	protected virtual void OnCursorDeactivate()
	{
		if (this.Army != null)
		{
			this.Army.EncounterChange -= this.Army_EncounterChange;
		}
		this.ArmyAction = null;
	}

	private void Army_EncounterChange(object sender, EventArgs args)
	{
		if (this.Army.IsInEncounter)
		{
			this.Back();
		}
	}
}
