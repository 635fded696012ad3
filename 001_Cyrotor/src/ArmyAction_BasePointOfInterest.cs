/*
 * Finds points of interest an army can interact with, either on the tiles next to it or on its own
 * tile, optionally filtered by the definition's "Type" entry. ListNearbyPointsOfInterestOfType
 * rebuilds the protected PointsOfInterest list, which derived actions read after the call.
 * GetLocalPointsOfInterestOfType returns a single match and leaves that list untouched. Both
 * methods look up the game and world-positioning services on each call and skip points whose
 * IsInteractionBlocked property is above zero.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using System;
using System.Collections.Generic;

public abstract class ArmyAction_BasePointOfInterest : ArmyAction
{
	/// <summary>
	/// This is a shared result buffer reused across calls, so its contents hold only until the next
	/// ListNearbyPointsOfInterestOfType call.
	/// </summary>
	protected List<PointOfInterest> PointsOfInterest { get; set; }

	public ArmyAction_BasePointOfInterest()
	{
		PointsOfInterest = new List<PointOfInterest>();
	}

	public int ListNearbyPointsOfInterestOfType(Army army, string type = null)
	{
		if (army == null)
		{
			throw new ArgumentNullException("army");
		}
		// The list is cleared before the service checks, so an early return of 0 also leaves it
		// empty.
		PointsOfInterest.Clear();
		IGameService gameService = Services.GetService<IGameService>();
		if (gameService == null)
		{
			return 0;
		}
		Game game = gameService.Game as Game;
		if (game == null)
		{
			return 0;
		}
		IPathfindingService pathfindingService = gameService.Game.Services.GetService<IPathfindingService>();
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		Diagnostics.Assert(!(worldPositionningService == null));
		List<WorldPosition> neighbours = army.WorldPosition.GetNeighbours(game.World.WorldParameters);
		for (int i = 0; i < neighbours.Count; i++)
		{
			Region region = worldPositionningService.GetRegion(neighbours[i]);
			for (int j = 0; j < region.PointOfInterests.Length; j++)
			{
				PointOfInterest pointOfInterest = region.PointOfInterests[j];
				if (!(pointOfInterest.WorldPosition == neighbours[i]))
				{
					continue;
				}
				// Without a pathfinding service the passability test is skipped.
				if (pathfindingService != null)
				{
					// The flags ignore armies, other empires' districts, diplomacy, fog of war,
					// points of interest, sieges and Kaiju garrisons, so these never exclude a
					// point here. An impassable transition moves on to the next point in the
					// region.
					if (!pathfindingService.IsTransitionPassable(army.WorldPosition, pointOfInterest.WorldPosition, army, PathfindingFlags.IgnoreArmies | PathfindingFlags.IgnoreOtherEmpireDistrict | PathfindingFlags.IgnoreDiplomacy | PathfindingFlags.IgnoreFogOfWar | PathfindingFlags.IgnorePOI | PathfindingFlags.IgnoreSieges | PathfindingFlags.IgnoreKaijuGarrisons, null))
					{
						continue;
					}
				}
				if (pointOfInterest.GetPropertyValue(SimulationProperties.IsInteractionBlocked) > float.Epsilon)
				{
					// A blocked point ends the search for this tile, as does the break below after
					// the first unblocked point on the tile, so each neighbour tile adds at most
					// one point. For example, two adjacent Village tiles plus one blocked Village
					// tile give a count of 2 for type "Village".
					break;
				}
				if (string.IsNullOrEmpty(type))
				{
					PointsOfInterest.Add(pointOfInterest);
				}
				else
				{
					string value;
					if (pointOfInterest.PointOfInterestDefinition.TryGetValue("Type", out value) && value == type)
					{
						PointsOfInterest.Add(pointOfInterest);
					}
				}
				break;
			}
		}
		return PointsOfInterest.Count;
	}

	public PointOfInterest GetLocalPointsOfInterestOfType(Army army, string type = null)
	{
		if (army == null)
		{
			throw new ArgumentNullException("army");
		}
		IGameService gameService = Services.GetService<IGameService>();
		if (gameService == null)
		{
			return null;
		}
		Game game = gameService.Game as Game;
		if (game == null)
		{
			return null;
		}
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		Diagnostics.Assert(!(worldPositionningService == null));
		Region region = worldPositionningService.GetRegion(army.WorldPosition);
		for (int i = 0; i < region.PointOfInterests.Length; i++)
		{
			PointOfInterest pointOfInterest = region.PointOfInterests[i];
			// Only the first point on the army's own tile is considered. If it is blocked or of
			// another type, the method returns null without looking further.
			if (pointOfInterest.WorldPosition == army.WorldPosition)
			{
				if (pointOfInterest.GetPropertyValue(SimulationProperties.IsInteractionBlocked) > float.Epsilon)
				{
					break;
				}
				if (string.IsNullOrEmpty(type))
				{
					return pointOfInterest;
				}
				string value;
				if (pointOfInterest.PointOfInterestDefinition.TryGetValue("Type", out value) && value == type)
				{
					return pointOfInterest;
				}
				break;
			}
		}
		return null;
	}

	public override bool IsConcernedByEvent(Cyrotor.Unity.Event.Event gameEvent, Army army)
	{
		if (army == null || army.Empire == null)
		{
			return false;
		}
		EventQuestStepChanged eventQuestStepChanged = gameEvent as EventQuestStepChanged;
		// A quest step change in the army's own empire, matched by empire index, concerns the
		// action. Other events go to the base check.
		if (eventQuestStepChanged != null && eventQuestStepChanged.Empire.Index == army.Empire.Index)
		{
			return true;
		}
		return base.IsConcernedByEvent(gameEvent, army);
	}
}
