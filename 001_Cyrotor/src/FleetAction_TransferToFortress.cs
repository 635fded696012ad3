/*
 * Fleet action that moves units from an army into a fortress its empire occupies, found through
 * the pirate council of the target region's naval empire. CanExecute clears and refills the
 * inherited PointsOfInterest list from the parameters, sums the slots and lowest movement of the
 * units to move, and tests only the first collected target for room. Execute recounts the units
 * and walks the parameters again, taking the first target CanTransferTo accepts, and TransferTo
 * posts an OrderTransferUnits through the player controller. FillTargets offers targets taken from
 * PointsOfInterest after ListNearbyFortresses runs.
 */
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation;

[ArmyActionWorldCursor(typeof(ArmyActionTargetSelectionWorldCursor))]
public class FleetAction_TransferToFortress : FleetAction_BaseFortress, IArmyActionWithTargetSelection, IArmyActionWithUnitSelection
{
	public static readonly StaticString ReadOnlyName = "FleetActionTransferToFortress";

	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		// PointsOfInterest is instance state, so clearing it first keeps targets collected by an
		// earlier call out of this check.
		PointsOfInterest.Clear();
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			return false;
		}
		if (army.HasCatspaw)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		int unitCount = 0;
		int unitSlotCount = 0;
		// Starts at float.MaxValue so the first counted unit sets it; it only drops when units
		// come from the army or from an enumerable, not from a lone Unit parameter.
		float lowestMovement = float.MaxValue;
		if (parameters.Length < 1)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		// Targets come in three shapes: a point of interest of type Citadel or Facility, a
		// Fortress (its point of interest is stored), or a List<IGameEntity> whose points of
		// interest are taken without a type check. Each must belong to the army's empire, compared
		// by index. Other parameter types are passed over here.
		for (int i = 0; i < parameters.Length; i++)
		{
			if (parameters[i] is PointOfInterest)
			{
				if ((parameters[i] as PointOfInterest).Type == Fortress.Citadel || (parameters[i] as PointOfInterest).Type == Fortress.Facility)
				{
					if ((parameters[i] as PointOfInterest).Empire.Index == army.Empire.Index)
					{
						PointsOfInterest.Add(parameters[i] as PointOfInterest);
					}
				}
			}
			else if (parameters[i] is Fortress)
			{
				if ((parameters[i] as Fortress).Empire.Index == army.Empire.Index)
				{
					PointsOfInterest.Add((parameters[i] as Fortress).PointOfInterest);
				}
			}
			else if (parameters[i] is List<IGameEntity>)
			{
				List<IGameEntity> entities = parameters[i] as List<IGameEntity>;
				for (int j = 0; j < entities.Count; j++)
				{
					PointOfInterest pointOfInterest = entities[j] as PointOfInterest;
					if (pointOfInterest != null && pointOfInterest.Empire.Index == army.Empire.Index)
					{
						PointsOfInterest.Add(pointOfInterest);
					}
				}
			}
		}
		// One parameter means only a target was given, so the whole army moves, minus heroes and
		// units without a simulation object. Example: three 1-slot units and a hero give
		// unitSlotCount 3 and unitCount 3.
		if (parameters.Length == 1)
		{
			foreach (Unit unit in army.Units)
			{
				if (unit.SimulationObject == null || unit.IsHero())
				{
					continue;
				}
				unitSlotCount += (int)unit.GetPropertyValue(SimulationProperties.UnitSlotCount);
				unitCount++;
				float movement = unit.GetPropertyValue(SimulationProperties.Movement);
				if (movement < lowestMovement)
				{
					lowestMovement = movement;
				}
			}
		}
		else if (parameters.Length == 2)
		{
			// Two parameters mean a target plus a selection. A lone Unit must carry the seafaring
			// tag and must not be a hero, or the whole check fails; in an enumerable, heroes and
			// units without a simulation object are just skipped. Any other parameter count leaves
			// unitCount at 0, so the check fails below.
			for (int k = 0; k < parameters.Length; k++)
			{
				if (parameters[k] is Unit)
				{
					Unit unit = parameters[k] as Unit;
					if (!unit.SimulationObject.Tags.Contains(DownloadableContent16.SeafaringUnit))
					{
						failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
						return false;
					}
					if (unit.IsHero())
					{
						failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
						return false;
					}
					unitSlotCount += (int)unit.GetPropertyValue(SimulationProperties.UnitSlotCount);
					unitCount++;
				}
				else if (parameters[k] is IEnumerable<Unit>)
				{
					foreach (Unit item in parameters[k] as IEnumerable<Unit>)
					{
						if (item.SimulationObject == null || item.IsHero())
						{
							continue;
						}
						unitSlotCount += (int)item.GetPropertyValue(SimulationProperties.UnitSlotCount);
						unitCount++;
						float movement = item.GetPropertyValue(SimulationProperties.Movement);
						if (movement < lowestMovement)
						{
							lowestMovement = movement;
						}
					}
				}
			}
		}
		// Tested before the unit count, so a missing target reports the general flag rather than
		// the no-unit flag.
		if (PointsOfInterest.Count <= 0)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (unitCount == 0)
		{
			failureFlags.Add(ArmyAction_TransferUnits.NoUnitSelectedForTransfer);
			return false;
		}
		IGameService gameService = Services.GetService<IGameService>();
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		bool atLeastOneNeighbourgFortressWithNotEnoughSlotsLeft = false;
		// A counted unit with no movement left blocks the whole transfer.
		if (lowestMovement == 0f)
		{
			failureFlags.Add(ArmyAction_TransferUnits.NotEnoughMovementToTransfer);
			return false;
		}
		// Only the first collected target is tested. Example: 3 slots into a fortress holding 5 of
		// 8 fits (3 + 5 = 8), while 4 slots would not and would set the flag.
		if (PointsOfInterest.Count > 0 && CanTransferTo(army, PointsOfInterest[0].WorldPosition, ref atLeastOneNeighbourgFortressWithNotEnoughSlotsLeft, worldPositionningService, unitSlotCount))
		{
			return true;
		}
		// The slot-specific flag is reported only when the tested target was a fortress of the
		// army's empire that lacked room.
		if (atLeastOneNeighbourgFortressWithNotEnoughSlotsLeft)
		{
			failureFlags.Add(ArmyAction_TransferUnits.NotEnoughSlotsInNeighbouringGarrisonForTransfer);
		}
		else
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
		}
		return false;
	}

	/// <summary>
	/// Recounts slots: the whole army's with the hero and simulation-object filter used in
	/// CanExecute, or the given units'. The first target with room is used, and ticket stays null
	/// when none fits.
	/// </summary>
	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		ticket = null;
		List<GameEntityGUID> unitGuids = new List<GameEntityGUID>();
		int unitSlotCount = 0;
		WorldPosition worldPosition = WorldPosition.Invalid;
		IGameService gameService = Services.GetService<IGameService>();
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		// A single parameter selects units the same way CanExecute does; any other count takes
		// every Unit and every unit of each enumerable, with no hero, tag or simulation-object
		// filter.
		if (parameters.Length == 1)
		{
			foreach (Unit unit in army.Units)
			{
				if (unit.SimulationObject == null || unit.IsHero())
				{
					continue;
				}
				unitSlotCount += (int)unit.GetPropertyValue(SimulationProperties.UnitSlotCount);
				unitGuids.Add(unit.GUID);
			}
		}
		else
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				if (parameters[i] is Unit)
				{
					Unit unit = parameters[i] as Unit;
					unitSlotCount += (int)unit.GetPropertyValue(SimulationProperties.UnitSlotCount);
					unitGuids.Add(unit.GUID);
				}
				else if (parameters[i] is IEnumerable<Unit>)
				{
					foreach (Unit item in parameters[i] as IEnumerable<Unit>)
					{
						unitSlotCount += (int)item.GetPropertyValue(SimulationProperties.UnitSlotCount);
						unitGuids.Add(item.GUID);
					}
				}
			}
		}
		// Once worldPosition is set, the remaining parameters are passed over, so the earliest
		// fitting target wins. Unlike CanExecute, targets aren't filtered by type or empire index
		// here; CanTransferTo's occupant check decides.
		for (int j = 0; j < parameters.Length; j++)
		{
			bool notEnoughSlotsLeft = false;
			if (!(worldPosition != WorldPosition.Invalid))
			{
				if (parameters[j] is PointOfInterest)
				{
					if (CanTransferTo(army, (parameters[j] as PointOfInterest).WorldPosition, ref notEnoughSlotsLeft, worldPositionningService, unitSlotCount))
					{
						worldPosition = (parameters[j] as PointOfInterest).WorldPosition;
					}
				}
				else if (parameters[j] is Fortress)
				{
					if (CanTransferTo(army, (parameters[j] as Fortress).WorldPosition, ref notEnoughSlotsLeft, worldPositionningService, unitSlotCount))
					{
						worldPosition = (parameters[j] as Fortress).WorldPosition;
					}
				}
				else if (parameters[j] is List<IGameEntity>)
				{
					List<IGameEntity> entities = parameters[j] as List<IGameEntity>;
					// Within a list the loop stops at the first fitting entry.
					for (int k = 0; k < entities.Count; k++)
					{
						if (CanTransferTo(army, (entities[k] as PointOfInterest).WorldPosition, ref notEnoughSlotsLeft, worldPositionningService, unitSlotCount))
						{
							worldPosition = (entities[k] as PointOfInterest).WorldPosition;
							break;
						}
					}
				}
			}
		}
		if (worldPosition != WorldPosition.Invalid && TransferTo(army, worldPosition, unitGuids, worldPositionningService, playerController, out ticket, ticketRaisedEventHandler))
		{
			return;
		}
	}

	public override bool IsConcernedByEvent(Cyrotor.Unity.Event.Event gameEvent, Army army)
	{
		// An army with no empire is never concerned.
		if (army == null || army.Empire == null)
		{
			return false;
		}
		EventSwapCity eventSwapCity = gameEvent as EventSwapCity;
		// A city swap in the army's own empire, matched by index, concerns it; any other event
		// falls through to the base check.
		if (eventSwapCity != null && eventSwapCity.Empire.Index == army.Empire.Index)
		{
			return true;
		}
		return base.IsConcernedByEvent(gameEvent, army);
	}

	/// <summary>
	/// Adds each point from PointsOfInterest, as ListNearbyFortresses leaves it, whose region's
	/// naval empire has a fortress there occupied by the army's empire. Points with no empire are
	/// skipped, and the list is walked from last to first, so targets receive them in reverse
	/// order.
	/// </summary>
	public void FillTargets(Army army, List<IGameEntity> targets, ref List<StaticString> failureFlags)
	{
		if (targets == null)
		{
			targets = new List<IGameEntity>();
		}
		IGameService gameService = Services.GetService<IGameService>();
		// Without the game service the method returns before anything is added.
		if (gameService == null)
		{
			return;
		}
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		Diagnostics.Assert(worldPositionningService != null);
		ListNearbyFortresses(army);
		for (int index = PointsOfInterest.Count - 1; index >= 0; index--)
		{
			PointOfInterest pointOfInterest = PointsOfInterest[index];
			if (pointOfInterest.Empire == null)
			{
				continue;
			}
			Region region = worldPositionningService.GetRegion(pointOfInterest.WorldPosition);
			if (region != null && region.NavalEmpire != null)
			{
				Fortress fortressAt = region.NavalEmpire.GetAgency<PirateCouncil>().GetFortressAt(pointOfInterest.WorldPosition);
				if (fortressAt != null && fortressAt.IsOccupied && fortressAt.Occupant.Index == army.Empire.Index)
				{
					targets.Add(pointOfInterest);
				}
			}
		}
	}

	/// <summary>
	/// True only when the position's region has a naval empire whose pirate council has a fortress
	/// there occupied by the army's empire, and the moved slots plus its current slots don't exceed
	/// its maximum. The ref flag is only ever set to true, never cleared, so callers start it false
	/// and may read it after several calls.
	/// </summary>
	private bool CanTransferTo(Army army, WorldPosition worldPosition, ref bool atLeastOneNeighbourgFortressWithNotEnoughSlotsLeft, IWorldPositionningService worldPositionningService, int transferringUnitSlot)
	{
		Region region = worldPositionningService.GetRegion(worldPosition);
		if (region != null && region.NavalEmpire != null)
		{
			PirateCouncil pirateCouncil = region.NavalEmpire.GetAgency<PirateCouncil>();
			if (pirateCouncil != null)
			{
				Fortress fortressAt = pirateCouncil.GetFortressAt(worldPosition);
				if (fortressAt != null && fortressAt.Occupant == army.Empire)
				{
					if (transferringUnitSlot + fortressAt.CurrentUnitSlot <= fortressAt.MaximumUnitSlot)
					{
						return true;
					}
					atLeastOneNeighbourgFortressWithNotEnoughSlotsLeft = true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Looks the fortress up again at the chosen position and posts one OrderTransferUnits from the
	/// army's empire with the army, fortress and unit GUIDs, returning false without posting when
	/// no fortress is found. The region and its naval empire are read directly, so the position
	/// passed in is expected to be one CanTransferTo accepted.
	/// </summary>
	private bool TransferTo(Army army, WorldPosition worldPosition, List<GameEntityGUID> units, IWorldPositionningService worldPositionningService, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler)
	{
		Region region = worldPositionningService.GetRegion(worldPosition);
		GameEntityGUID fortressGUID = GameEntityGUID.Zero;
		ticket = null;
		PirateCouncil pirateCouncil = region.NavalEmpire.GetAgency<PirateCouncil>();
		if (pirateCouncil != null)
		{
			Fortress fortressAt = pirateCouncil.GetFortressAt(worldPosition);
			if (fortressAt != null)
			{
				fortressGUID = fortressAt.GUID;
			}
		}
		if (fortressGUID != GameEntityGUID.Zero)
		{
			Order order = new OrderTransferUnits(army.Empire.Index, army.GUID, fortressGUID, units.ToArray(), false);
			playerController.PostOrder(order, out ticket, ticketRaisedEventHandler);
			return true;
		}
		return false;
	}
}
