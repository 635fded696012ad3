/*
 * Shows the infiltration actions of a bound city, spy and empire, taken from the database and
 * grouped by first name, with one table line per level. Bind must come before RefreshContent,
 * which does nothing while no city is bound. The flat action list and the table's children share
 * one order, so a clicked line's index also picks its action. A click runs only when interaction
 * is enabled and the line is enabled, that is when the empire can execute the action on the city.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// The infiltration actions of the selected spy's city, a line for each level of each action: a
/// line whose level the spy has reached runs its action through its order when it is clicked.
/// </summary>
public class EspionageActionPanel : GuiPanel
{
	public AgePrimitiveLabel CityName;

	public AgeTransform ActionsTable;

	public Transform InfiltrationActionItemPrefab;

	/// <summary>
	/// The actions in table order: child i of ActionsTable shows entry i here.
	/// </summary>
	private readonly List<InfiltrationAction> infiltrationActions = new List<InfiltrationAction>();

	/// <summary>
	/// Checked on each click, along with the enabled state of the clicked line.
	/// </summary>
	private bool interactionEnabled = true;

	public City City { get; private set; }

	public Unit Spy { get; private set; }

	public Empire Empire { get; private set; }

	public void Bind(City city, Unit spy, Empire empire)
	{
		this.City = city;
		this.Spy = spy;
		this.Empire = empire;
	}

	public void Unbind()
	{
		this.City = null;
		this.Spy = null;
		this.Empire = null;
		this.infiltrationActions.Clear();
		// Refreshing with the emptied list removes the lines that were shown.
		this.ActionsTable.RefreshChildrenIList<InfiltrationAction>(this.infiltrationActions, null, true, false);
	}

	public void EnableInteraction(bool enable)
	{
		this.interactionEnabled = enable;
		this.ActionsTable.Enable = enable;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.City == null)
		{
			return;
		}
		this.CityName.Text = this.City.Region.LocalizedName;
		this.infiltrationActions.Clear();
		// Actions sharing a FirstName form one group, whose levels are built for the bound empire.
		List<GuiInfiltrationActionGroup> groups = Databases.GetDatabase<InfiltrationAction>(true).GroupBy((InfiltrationAction action) => action.FirstName).Select((IGrouping<string, InfiltrationAction> levels) => new GuiInfiltrationActionGroup(this.Empire, levels)).ToList();
		foreach (GuiInfiltrationActionGroup group in groups)
		{
			this.infiltrationActions.AddRange(group.InfiltrationActions);
		}
		// Enough lines are reserved for every action before they are filled.
		this.ActionsTable.ReserveChildren(this.infiltrationActions.Count, this.InfiltrationActionItemPrefab, "InfiltrationActionItem");
		this.ActionsTable.RefreshChildrenIList<InfiltrationAction>(this.infiltrationActions, delegate(AgeTransform tableItem, InfiltrationAction action, int index)
		{
			// The group is found so that the line gets the action's level within it; the third
			// action of a group gets index 2.
			GuiInfiltrationActionGroup group = groups.First((GuiInfiltrationActionGroup item) => item.InfiltrationActions.Contains(action));
			InfiltrationActionItem line = tableItem.GetComponent<InfiltrationActionItem>();
			line.Initialize(base.GuiService);
			line.Show(this.Empire, action, group, group.InfiltrationActions.IndexOf(action));
			// A line the empire cannot execute on this city is disabled, and OnActionCB ignores
			// clicks on it.
			tableItem.Enable = action.CanExecute(this.Empire, this.City);
		}, true, false);
		this.ActionsTable.ArrangeChildren();
	}

	/// <summary>
	/// A line whose button is clicked runs its action.
	/// </summary>
	private void OnActionCB(GameObject obj)
	{
		// The button sits under its line, so the line is the child whose transform is the button's
		// parent; -1 when none matches.
		int index = this.ActionsTable.GetChildren().FindIndex((AgeTransform child) => child.transform == obj.transform.parent);
		if (!this.interactionEnabled || index < 0 || index >= this.infiltrationActions.Count || !this.ActionsTable.GetChildren()[index].Enable)
		{
			return;
		}
		IPlayerControllerRepositoryService playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Ticket ticket;
		// The action runs through the active player controller on the bound city.
		this.infiltrationActions[index].Execute(playerControllerRepositoryService.ActivePlayerController, this.City, out ticket, null);
	}
}
