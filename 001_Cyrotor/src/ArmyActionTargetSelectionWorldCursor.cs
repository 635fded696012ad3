using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

/// <summary>
/// The cursor of an action that picks one of the targets it lists: a left click on the world
/// entity of one of them runs the action toward it, if the action can run, and the cursor goes
/// back. The units given with the action (an action with unit selection) go with the target.
/// </summary>
public class ArmyActionTargetSelectionWorldCursor : ArmyActionWorldCursor
{
	private readonly List<IGameEntity> targets = new List<IGameEntity>();

	private Unit[] units;

	public ArmyActionTargetSelectionWorldCursor()
	{
		base.AllowSelection = false;
		this.IsAbleToBackOnLeftClick = false;
	}

	protected override void OnCursorActivate(params object[] parameters)
	{
		base.OnCursorActivate(parameters);
		IArmyActionWithTargetSelection targetSelection = this.ArmyAction as IArmyActionWithTargetSelection;
		if (this.Army == null || targetSelection == null)
		{
			this.Back();
			return;
		}
		this.units = (parameters == null) ? null : parameters.OfType<Unit[]>().FirstOrDefault();
		List<StaticString> failureFlags = new List<StaticString>();
		this.targets.Clear();
		targetSelection.FillTargets(this.Army, this.targets, ref failureFlags);
	}

	protected override void OnCursorDeactivate()
	{
		this.targets.Clear();
		this.units = null;
		base.OnCursorDeactivate();
	}

	protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
		if (mouseButton != MouseButton.Left || this.ArmyAction == null)
		{
			return;
		}
		IGameEntity target = cursorTargets.Select((CursorTarget cursorTarget) => cursorTarget.GetComponent<WorldEntity>()).Where((WorldEntity worldEntity) => worldEntity != null).Select((WorldEntity worldEntity) => worldEntity.GameEntity).FirstOrDefault(this.targets.Contains);
		if (target == null)
		{
			return;
		}
		object[] parameters = (this.units == null) ? new object[] { target } : new object[] { this.units, target };
		List<StaticString> failureFlags = new List<StaticString>();
		if (this.ArmyAction.CanExecute(this.Army, ref failureFlags, parameters))
		{
			PlayerController playerController = base.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController;
			Ticket ticket;
			this.ArmyAction.Execute(this.Army, playerController, out ticket, null, parameters);
		}
		this.Back();
	}
}
