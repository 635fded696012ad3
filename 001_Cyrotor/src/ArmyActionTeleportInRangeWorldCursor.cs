using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

/// <summary>
/// The cursor of the teleport action: the tile under the mouse is a valid placement when the army
/// may teleport there; a left click on such a tile runs the action toward it and the cursor goes
/// back, a click on any other tile is refused.
/// </summary>
public class ArmyActionTeleportInRangeWorldCursor : ArmyActionWorldCursor
{
	protected static readonly StaticString ValidPlacementMouseCursorKey = "ValidPlacementPosition";

	public ArmyActionTeleportInRangeWorldCursor()
	{
		base.AllowSelection = false;
		base.IsStatic = true;
		this.IsAbleToBackOnLeftClick = false;
		base.LayerMask = 1 << UnityEngine.LayerMask.NameToLayer(WorldPlacementCursor.LayerName);
	}

	private ArmyAction_TeleportInRange TeleportArmyAction
	{
		get
		{
			return this.ArmyAction as ArmyAction_TeleportInRange;
		}
	}

	protected override void OnCursorActivate(params object[] parameters)
	{
		base.OnCursorActivate(parameters);
		if (this.Army != null && this.TeleportArmyAction == null)
		{
			this.Back();
			return;
		}
		WorldCursor.HighlightedWorldPositionChange += this.WorldCursor_HighlightedWorldPositionChange;
	}

	protected override void OnCursorDeactivate()
	{
		WorldCursor.HighlightedWorldPositionChange -= this.WorldCursor_HighlightedWorldPositionChange;
		base.OnCursorDeactivate();
	}

	protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
		if (mouseButton != MouseButton.Left || this.TeleportArmyAction == null || !this.TeleportArmyAction.CanTeleportTo(this.Army, WorldCursor.HighlightedWorldPosition))
		{
			return;
		}
		PlayerController playerController = base.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController;
		Ticket ticket;
		this.TeleportArmyAction.Execute(this.Army, playerController, out ticket, null, WorldCursor.HighlightedWorldPosition);
		this.Back();
	}

	private void WorldCursor_HighlightedWorldPositionChange(object sender, HighlightedWorldPositionChangeEventArgs e)
	{
		this.SetMouseCursorKeyStatus(ArmyActionTeleportInRangeWorldCursor.ValidPlacementMouseCursorKey, this.TeleportArmyAction != null && this.TeleportArmyAction.CanTeleportTo(this.Army, e.WorldPosition));
	}
}
