/*
 * Declares the pathfinding service contract: a readiness flag and event, searches, and per-tile
 * queries. Searches take three forms: FindPath toward a goal, FindLocation ending on a predicate,
 * and FillWithValidLocation collecting positions into a caller's list. Most tile and transition
 * queries have two overloads. One takes an IPathfindingContextProvider and an optional
 * PathfindingWorldContext; the other takes a PathfindingMovementCapacity directly. Optional
 * arguments default to PathfindingFlags.None and null contexts.
 */
using System;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

public interface IPathfindingService : IService
{
	event EventHandler<EventArgs> PathfindingServiceReady;

	bool IsReady { get; }

    /// <summary>
    /// Searches from start with no fixed goal; the StopPredicate is what ends it, and searchArea
    /// may be left null.
    /// </summary>
    PathfindingResult FindLocation(IPathfindingContextProvider pathfindingContextProvider, WorldPosition start, PathfindingAStar.StopPredicate stopPredicate, PathfindingWorldContext searchArea = null, PathfindingFlags flags = PathfindingFlags.None);

	/// <summary>
	/// Every parameter after goal is optional: request mode Default, no world context, no flags and
	/// no stop predicate.
	/// </summary>
	PathfindingResult FindPath(IPathfindingContextProvider pathfindingContextProvider, WorldPosition start, WorldPosition goal, PathfindingManager.RequestMode requestMode = PathfindingManager.RequestMode.Default, PathfindingWorldContext worldContext = null, PathfindingFlags flags = PathfindingFlags.None, PathfindingAStar.StopPredicate stopPredicate = null);

	/// <summary>
	/// validPositions is passed by ref, so the implementation may replace the caller's list as well
	/// as fill it.
	/// </summary>
	void FillWithValidLocation(IPathfindingContextProvider pathfindingContextProvider, WorldPosition start, PathfindingAStar.StopPredicate stopPredicate, ref List<WorldPosition> validPositions, PathfindingWorldContext pathfindingWorldContext = null, PathfindingFlags flags = PathfindingFlags.None);

	/// <summary>
	/// Unlike the other queries, this one takes a reference MajorEmpire in addition to the movement
	/// capacity.
	/// </summary>
	float GetTileCost(WorldPosition position, PathfindingMovementCapacity movementCapacity, MajorEmpire referenceEmpire);

	/// <summary>
	/// Maps a tile to a PathfindingMovementCapacity, the value that the capacity-based overloads
	/// below accept.
	/// </summary>
	PathfindingMovementCapacity GetTileMovementCapacity(WorldPosition position, PathfindingFlags flags = PathfindingFlags.None);

	float GetMaximumMovementPoints(WorldPosition position, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None);

	/// <summary>
	/// Each query below comes in a provider form and a capacity form. Only the provider forms
	/// accept a PathfindingWorldContext, so world-context-specific results need the provider
	/// overload.
	/// </summary>
	float GetTransitionCost(WorldPosition start, WorldPosition goal, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null);

	float GetTransitionCost(WorldPosition start, WorldPosition goal, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None);

	bool IsTransitionPassable(WorldPosition start, WorldPosition goal, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null);

	bool IsTransitionPassable(WorldPosition start, WorldPosition goal, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None);

	bool IsTilePassable(WorldPosition tilePosition, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null);

	bool IsTilePassable(WorldPosition tilePosition, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None);

	bool IsTileStopable(WorldPosition tilePosition, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null);

	bool IsTileStopable(WorldPosition tilePosition, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None);

	bool IsTileStopableAndPassable(WorldPosition tilePosition, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null);

	bool IsTileStopableAndPassable(WorldPosition tilePosition, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None);
}
