using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// The column of a garrison's controls, beside the list of its units whose selection they act
/// on; it is bound to the garrison, the first of its parameters. It holds a button for each
/// garrison action, which shows whether the action can run for the garrison and runs it on
/// click.
/// </summary>
public class GarrisonControlPanel : GuiPanel
{
	public AgeTransform ActionsTable;

	public Transform GarrisonActionButtonPrefab;

	public UnitListPanel UnitListPanel { get; set; }

	public Garrison Garrison { get; private set; }

	public void Bind(params object[] parameters)
	{
		this.Garrison = parameters[0] as Garrison;
	}

	public void Unbind()
	{
		foreach (GarrisonActionButton button in this.ActionsTable.GetChildren<GarrisonActionButton>(true))
		{
			button.Unbind();
		}
		this.Garrison = null;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.Garrison == null)
		{
			return;
		}
		IPlayerControllerRepositoryService playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		GarrisonAction[] garrisonActions = Databases.GetDatabase<GarrisonAction>().GetValues();
		this.ActionsTable.ReserveChildren(garrisonActions.Length, this.GarrisonActionButtonPrefab, "GarrisonActionButton");
		this.ActionsTable.RefreshChildrenIList<GarrisonAction>(garrisonActions, delegate(AgeTransform item, GarrisonAction garrisonAction, int index)
		{
			item.GetComponent<GarrisonActionButton>().Bind(playerControllerRepositoryService, this.Garrison, garrisonAction, this.ActionsTable, base.gameObject, index, this.UnitListPanel);
		}, true, false);
	}
}
