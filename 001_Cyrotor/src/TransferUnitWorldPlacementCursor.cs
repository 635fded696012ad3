using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

/// <summary>
/// The cursor that takes units of an army to a neighbouring tile: a left click on a neighbouring
/// tile sends the army's hero (the leader that the action detaches) to the army of the empire
/// that stands there, or to its city there, or into a new army on a free tile, then the cursor
/// goes back.
/// </summary>
public class TransferUnitWorldPlacementCursor : ArmyActionWorldCursor
{
	/// <summary>
	/// The layer of the tiles that the transfer and travel cursors pick.
	/// </summary>
	public static readonly string LayerName = "TransferUnitPlacementCursor";

	public TransferUnitWorldPlacementCursor()
	{
		base.AllowSelection = false;
		base.IsStatic = true;
		this.IsAbleToBackOnLeftClick = false;
		base.LayerMask = 1 << UnityEngine.LayerMask.NameToLayer(TransferUnitWorldPlacementCursor.LayerName);
	}

	protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
		WorldPosition worldPosition = WorldCursor.HighlightedWorldPosition;
		if (mouseButton != MouseButton.Left || this.Army == null || this.Army.Hero == null || !worldPosition.IsValid)
		{
			return;
		}
		IWorldPositionningService worldPositionningService = base.GameService.Game.Services.GetService<IWorldPositionningService>();
		if (worldPositionningService.GetDistance(this.Army.WorldPosition, worldPosition) != 1)
		{
			return;
		}
		PlayerController playerController = base.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController;
		Army armyAtPosition = worldPositionningService.GetArmyAtPosition(worldPosition);
		District district = worldPositionningService.GetDistrict(worldPosition);
		if (armyAtPosition != null && armyAtPosition.Empire == this.Army.Empire)
		{
			playerController.PostOrder(new OrderChangeHeroAssignment(this.Army.Empire.Index, this.Army.Hero.GUID, armyAtPosition.GUID));
		}
		else if (armyAtPosition == null && district != null && District.IsACityTile(district) && district.City.Empire == this.Army.Empire)
		{
			playerController.PostOrder(new OrderChangeHeroAssignment(this.Army.Empire.Index, this.Army.Hero.GUID, district.City.GUID));
		}
		else if (armyAtPosition == null)
		{
			playerController.PostOrder(new OrderTransferGarrisonToNewArmy(this.Army.Empire.Index, this.Army.GUID, new GameEntityGUID[] { this.Army.Hero.GUID }, worldPosition, StaticString.Empty, false, false, true));
		}
		this.Back();
	}
}
