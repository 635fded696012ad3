/*
 * Overrides the colonization cursor's confirmation to post resettle orders: a go-to-and-resettle
 * order carrying the temporary path when that path is longer than one, otherwise an in-place
 * resettle, and nothing when the highlighted tile fails the checks.
 */
using System;
using Cyrotor.Unity.Game.Orders;

public class ArmyActionResettleWorldPlacementCursor : ArmyActionColonizationWorldPlacementCursor
{
	protected override void ValidatePath()
	{
		bool canResettle = false;
		bool isExplored;
		bool isConstructible;
		canResettle = this.AcceptDistrictTypeCenter(WorldCursor.HighlightedWorldPosition, out isExplored, out isConstructible);
		// The result and the third output of AcceptDistrictTypeCenter take part in the decision.
		canResettle &= isConstructible;
		// The region check is combined with the district-center checks, so any false result blocks
		// both orders.
		canResettle &= this.departmentOfTheInterior.CanColonizeRegion(WorldCursor.HighlightedWorldPosition, this.ArmyAction, true);
		if (this.TemporaryWorldPath != null)
		{
			if (this.TemporaryWorldPath.Length > 1 && canResettle)
			{
				OrderGoToAndResettle order = new OrderGoToAndResettle(this.Army.Empire.Index, this.Army.GUID, this.ArmyAction.Name, this.TemporaryWorldPath);
				this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order);
			}
			else if (canResettle)
			{
				OrderResettle order = new OrderResettle(this.Army.Empire.Index, this.Army.GUID, this.ArmyAction.Name);
				this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order);
			}
			// After any confirmation the preview path is removed and the last highlight reset,
			// whether or not an order was posted.
			this.PathRendererService.RemovePath(this.TemporaryWorldPath);
			this.LastHighlightedWorldPosition = WorldPosition.Invalid;
		}
		else if (canResettle)
		{
			OrderResettle order = new OrderResettle(this.Army.Empire.Index, this.Army.GUID, this.ArmyAction.Name);
			this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order);
		}
	}
}
