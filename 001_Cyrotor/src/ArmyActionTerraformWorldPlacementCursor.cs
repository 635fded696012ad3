using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

/// <summary>
/// The cursor of the terraform action: the device goes where the army stands, so a left click on
/// the army's tile runs the action, if it can run, and the cursor goes back.
/// </summary>
public class ArmyActionTerraformWorldPlacementCursor : ArmyActionWorldCursor
{
	public ArmyActionTerraformWorldPlacementCursor()
	{
		base.AllowSelection = false;
		base.IsStatic = true;
		this.IsAbleToBackOnLeftClick = false;
		base.LayerMask = 1 << UnityEngine.LayerMask.NameToLayer(WorldPlacementCursor.LayerName);
	}

	protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
		if (mouseButton != MouseButton.Left || this.Army == null || this.ArmyAction == null || WorldCursor.HighlightedWorldPosition != this.Army.WorldPosition)
		{
			return;
		}
		List<StaticString> failureFlags = new List<StaticString>();
		if (this.ArmyAction.CanExecute(this.Army, ref failureFlags))
		{
			Ticket ticket;
			this.ArmyAction.Execute(this.Army, base.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController, out ticket, null);
		}
		this.Back();
	}
}
