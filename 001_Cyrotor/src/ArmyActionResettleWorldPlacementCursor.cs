using System;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Resettle placement: the target must be an acceptable district center and a region the interior
/// department may colonize.
/// </summary>
public class ArmyActionResettleWorldPlacementCursor : ArmyActionColonizationWorldPlacementCursor
{
	protected override void ValidatePath()
	{
		bool flag = false;
		bool flag2;
		bool flag3;
		flag = this.AcceptDistrictTypeCenter(WorldCursor.HighlightedWorldPosition, out flag2, out flag3);
		// The result and the third output of AcceptDistrictTypeCenter take part in the decision.
		flag &= flag3;
		flag &= this.departmentOfTheInterior.CanColonizeRegion(WorldCursor.HighlightedWorldPosition, this.ArmyAction, true);
		if (this.TemporaryWorldPath != null)
		{
			// A path longer than one step means the army moves there first. Otherwise it resettles
			// where it stands.
			if (this.TemporaryWorldPath.Length > 1 && flag)
			{
				OrderGoToAndResettle order = new OrderGoToAndResettle(this.Army.Empire.Index, this.Army.GUID, this.ArmyAction.Name, this.TemporaryWorldPath);
				this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order);
			}
			else if (flag)
			{
				OrderResettle order2 = new OrderResettle(this.Army.Empire.Index, this.Army.GUID, this.ArmyAction.Name);
				this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order2);
			}
			this.PathRendererService.RemovePath(this.TemporaryWorldPath);
			this.LastHighlightedWorldPosition = WorldPosition.Invalid;
		}
		else if (flag)
		{
			OrderResettle order3 = new OrderResettle(this.Army.Empire.Index, this.Army.GUID, this.ArmyAction.Name);
			this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order3);
		}
	}
}
