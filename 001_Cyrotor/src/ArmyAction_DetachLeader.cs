/*
 * Decides whether an army's hero can be split off onto one of the six adjacent tiles, while
 * Execute posts nothing and leaves the ticket null. CanExecute first runs the base checks. It then
 * requires no parameters, a hero plus at least one standard unit, non-zero hero movement and a
 * hero that can be assigned. Finally it scans the neighbours for a city tile with no hero, a
 * friendly army with no hero that is not solitary, or an empty tile where the army can stop.
 */
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;

[TransferUnitWorldPlacementCursorAttribute]
public class ArmyAction_DetachLeader : ArmyAction
{
	public ArmyAction_DetachLeader() : base()
	{
	}
	public override bool CanExecute(Army army, ref List<global::Cyrotor.StaticString> failureFlags, params object[] parameters)
	{
	if (!base.CanExecute(army, ref failureFlags, parameters))
	{
		return false;
	}
	// Any parameter at all rejects the action, and it is reported with the hidden flag.
	if (parameters.Length > 0)
	{
		failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
		return false;
	}
	if (army.Hero == null || army.StandardUnits.Count <= 0)
	{
		failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
		return false;
	}
	// Only exactly zero movement fails, so a leftover fraction such as 0.5 still passes.
	if (army.Hero.GetPropertyValue(SimulationProperties.Movement) == 0f)
	{
		failureFlags.Add(ArmyAction_TransferUnits.NotEnoughMovementToTransfer);
		return false;
	}
	if (!DepartmentOfEducation.CanAssignHero(army.Hero))
	{
		failureFlags.Add(ArmyAction_ToggleInfiltration.NoCanDoWhileHeroLocked);
		return false;
	}
	IGameService gameService = Services.GetService<global::Cyrotor.Unity.Game.IGameService>();
	IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
	IPathfindingService pathfindingService = gameService.Game.Services.GetService<IPathfindingService>();
	bool neighbourGarrisonFull = false;
	bool neighbourArmyFull = false;
	// The loop casts 0 to 5 to WorldOrientation, one value per hex side, and the first acceptable
	// neighbour returns true at once.
	for (int i = 0; i < 6; i++)
	{
		bool tileContainsCity = false;
		WorldPosition neighbourTile = worldPositionningService.GetNeighbourTile(army.WorldPosition, (WorldOrientation)i, 1);
		// This stop test ignores armies so that occupied tiles are still examined below; empty
		// tiles are checked again later without IgnoreArmies.
		if (!pathfindingService.IsTilePassable(neighbourTile, army, PathfindingFlags.None, null) || !pathfindingService.IsTransitionPassable(army.WorldPosition, neighbourTile, army, PathfindingFlags.None, null) || !pathfindingService.IsTileStopable(neighbourTile, army, PathfindingFlags.IgnoreArmies, null))
		{
			continue;
		}
		Region region = worldPositionningService.GetRegion(neighbourTile);
		if (region.City != null)
		{
			for (int j = 0; j < region.City.Districts.Count; j++)
			{
				// Exploitation districts never count, so only the other district types on this
				// exact tile make it a city tile.
				if (region.City.Districts[j].Type != DistrictType.Exploitation && neighbourTile == region.City.Districts[j].WorldPosition)
				{
					if (region.City.Hero == null)
					{
						return true;
					}
					// tileContainsCity keeps the empty-tile branch below from accepting this city
					// tile when no army stands on it.
					neighbourGarrisonFull = true;
					tileContainsCity = true;
					break;
				}
			}
		}
		Army armyAtPosition = worldPositionningService.GetArmyAtPosition(neighbourTile);
		// A foreign army falls through to the else branch, which needs no army at all, so tiles
		// held by other empires are skipped.
		if (armyAtPosition != null && armyAtPosition.Empire == army.Empire)
		{
			if (armyAtPosition.Hero == null && !armyAtPosition.IsSolitary)
			{
				return true;
			}
			neighbourArmyFull = true;
		}
		else if (!tileContainsCity && armyAtPosition == null && pathfindingService.IsTileStopable(neighbourTile, army, PathfindingFlags.None, null))
		{
			return true;
		}
	}
	// The slot flags for neighbouring cities and armies are added once, after every neighbour
	// has been rejected.
	if (neighbourGarrisonFull)
	{
		failureFlags.Add(ArmyAction_TransferUnits.NotEnoughSlotsInNeighbouringGarrisonForTransfer);
	}
	if (neighbourArmyFull)
	{
		failureFlags.Add(ArmyAction_TransferUnits.NotEnoughSlotsInNeighbouringArmyForTransfer);
	}
	return false;
	}
	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
	ticket = null;
	}
}
