using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.View;
using UnityEngine;

/// <summary>
/// The list of a selected army's actions: a line for each army action that is shown in the
/// modal panel and not hidden for the army. A line's click runs its action, or opens the world
/// cursor that the action's placement attribute names, with the army and the action. The list
/// follows its army: it is made again each time the army is refreshed (a move, a turn's begin).
/// </summary>
public class ArmyActionModalPanel : GuiPanel
{
	public AgeTransform ActionsTable;

	public Transform ArmyActionLinePrefab;

	private Army army;

	public Army Army
	{
		get
		{
			return this.army;
		}
		private set
		{
			if (this.army != null)
			{
				this.army.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Army_Refreshed);
			}
			this.army = value;
			if (this.army != null)
			{
				this.army.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Army_Refreshed);
			}
		}
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.Army == null)
		{
			return;
		}
		List<ArmyAction> armyActions = Databases.GetDatabase<ArmyAction>().GetValues().Where((ArmyAction armyAction) => armyAction.ShowInModalPanel && !this.GetFailureFlags(armyAction).Contains(ArmyAction.NoCanDoWhileHidden)).ToList();
		this.ActionsTable.ReserveChildren(armyActions.Count, this.ArmyActionLinePrefab, "ArmyActionLine");
		this.ActionsTable.RefreshChildrenIList<ArmyAction>(armyActions, delegate(AgeTransform item, ArmyAction armyAction, int index)
		{
			item.GetComponent<ArmyActionLine>().Bind(this, armyAction, this.GetFailureFlags(armyAction).Count == 0);
		}, true, false);
	}

	/// <summary>
	/// Runs an action of the army for the active player, or opens its cursor after keeping the
	/// current one.
	/// </summary>
	public void Run(ArmyAction armyAction)
	{
		Army army = this.Army;
		WorldPlacementCursorAttribute attribute = armyAction.GetType().GetCustomAttributes(typeof(WorldPlacementCursorAttribute), true).OfType<WorldPlacementCursorAttribute>().FirstOrDefault();
		if (attribute != null)
		{
			ICursorService cursorService = Services.GetService<ICursorService>();
			cursorService.Backup();
			cursorService.ChangeCursor(attribute.Type, army, armyAction);
			return;
		}
		armyAction.Execute(army, base.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController);
		this.RefreshContent();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		this.Army = parameters.OfType<Army>().FirstOrDefault();
		yield return base.OnShow(parameters);
	}

	protected override IEnumerator OnHide(bool instant)
	{
		this.Army = null;
		yield return base.OnHide(instant);
	}

	private void Army_Refreshed(object sender)
	{
		this.RefreshContent();
	}

	/// <summary>
	/// Asks the action whether it can run for the army: an action with a target selection first
	/// fills its targets, which it is asked about.
	/// </summary>
	private List<StaticString> GetFailureFlags(ArmyAction armyAction)
	{
		List<StaticString> failureFlags = new List<StaticString>();
		IArmyActionWithTargetSelection targetSelection = armyAction as IArmyActionWithTargetSelection;
		if (targetSelection != null)
		{
			List<IGameEntity> targets = new List<IGameEntity>();
			targetSelection.FillTargets(this.Army, targets, ref failureFlags);
			armyAction.CanExecute(this.Army, ref failureFlags, new object[] { targets });
			return failureFlags;
		}
		armyAction.CanExecute(this.Army, ref failureFlags, new object[0]);
		return failureFlags;
	}
}
