/*
 * Offers terraforming to land armies whose empire carries the FactionTraitFlames1 tag, and posts
 * an order that buys and places a terraformation device. CanExecute checks the faction, action
 * points, resources and combat state. Execute then sends OrderBuyoutAndPlaceTerraformationDevice
 * with this action's name and a fixed device name.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation;
using System.Collections.Generic;

[ArmyActionTerraformWorldPlacementCursorAttribute]
public class ArmyAction_Terraform : ArmyAction
{
    public static readonly StaticString NoCanDoWhileMinorUnitsOnly = "TerraformArmyActionNeedsMajorUnits";

	/// <summary>
	/// Stops at the first failing check. When ArmyCanTerraform fails because of the faction, the
	/// reason is reported with the hidden flag rather than a cost flag.
	/// </summary>
	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			return false;
		}

		if (army.IsNaval) 
		{
			failureFlags.Add(NoCanDoWhileHidden);
			return false;
		}

		if (parameters != null && parameters.Length > 0)
		{
			failureFlags.Add(NoCanDoWhileHidden);
			return false;
		}

		if (!this.ArmyCanTerraform(army, failureFlags))
		{
			return false;
		}

		if (!this.CheckActionPointsPrerequisites(army))
		{
			failureFlags.Add(NoCanDoWhileNotEnoughActionPointsLeft);
			return false;
		}

		if (!this.CheckResourcesPrerequisites(army))
		{
			failureFlags.Add(NoCanDoWhileNotEnoughResources);
			return false;
		}

		if (army.IsInEncounter)
		{
			if (failureFlags != null)
			{
				failureFlags.Add(NoCanDoWhileLockedInBattle);
			}
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns the name of the first terraform device definition in the database, or
	/// StaticString.Empty when the database holds none.
	/// </summary>
	public StaticString GetTerraformDeviceDefinitionName()
	{
		IDatabase<TerraformDeviceDefinition> database = Databases.GetDatabase<TerraformDeviceDefinition>(false);
		Diagnostics.Assert(database != null);

		TerraformDeviceDefinition[] values = database.GetValues();

		if (values.Length > 0)
		{
			return values[0].Name;
		}

		return StaticString.Empty;
	}

	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		ticket = null;

        // Execute does not repeat the CanExecute checks. It builds and posts the order directly.
        OrderBuyoutAndPlaceTerraformationDevice orderBuyoutAndPlaceTerraformationDevice = new OrderBuyoutAndPlaceTerraformationDevice(army.Empire.Index, army.GUID, Name, "TerraformDevice1");

		Diagnostics.Assert(playerController != null);

		playerController.PostOrder(orderBuyoutAndPlaceTerraformationDevice, out ticket, ticketRaisedEventHandler);
	}

	/// <summary>
	/// failureFlags is optional. With null the check still runs and only the flag is skipped. The
	/// empire and its faction must both exist before the tag is read from the empire's simulation
	/// object.
	/// </summary>
	private bool ArmyCanTerraform(Army army, List<StaticString> failureFlags = null)
	{
		if (army.Empire == null || army.Empire.Faction == null)
		{
			if (failureFlags != null)
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			}

			return false;
		}

		if (!army.Empire.SimulationObject.Tags.Contains((StaticString)"FactionTraitFlames1"))
		{
			if (failureFlags != null)
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			}
			return false;
		}

		return true;
	}
}
