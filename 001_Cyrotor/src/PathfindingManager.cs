/*
 * Answers path and reachability queries on the tile grid with a breadth-first search where every
 * step to a neighbouring tile costs one. The public Find and Fill methods turn a context provider
 * into a PathfindingContext and pass it to Search. Search floods outwards through the tiles that
 * IsTilePassable accepts, rebuilds the path from its predecessor map, and marks with
 * GetControlPoints where the turns end. The passability, stop and cost helpers all depend on the
 * world positioning service bound in BindServices, so none of them works before that binding has
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;

/// <summary>
/// The pathfinding of the game: paths over the tiles of the world, a step to a neighbouring tile
/// costing one movement point. A mover can cross the tiles its movement capacities allow (land
/// for ground movers, water for sailing ones); it can stop on a tile where no other army stands,
/// and cross one only if armies are ignored.
/// </summary>
public class PathfindingManager : GameAncillary, IService, IPathfindingService
{
	/// <summary>
	/// Assigned by the callback in BindServices and read by every tile and transition check.
	/// </summary>
	private IWorldPositionningService worldPositionningService;

	public event EventHandler<EventArgs> PathfindingServiceReady;

	/// <summary>
	/// How a path request is served.
	/// </summary>
	public enum RequestMode
	{
		Default,
	}

	public bool IsReady { get; private set; }

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		// The service comes back through the callback, which stores it for the tile queries; only
		// after that does the manager register itself as the pathfinding service.
		yield return base.BindService<IWorldPositionningService>(serviceContainer, (IWorldPositionningService service) => this.worldPositionningService = service);
		serviceContainer.AddService<IPathfindingService>(this);
	}

	public override IEnumerator OnWorldLoaded(World world)
	{
		yield return base.OnWorldLoaded(world);
		// Set before the event is raised, so a handler that checks IsReady already sees true.
		this.IsReady = true;
		if (this.PathfindingServiceReady != null)
		{
			this.PathfindingServiceReady(this, EventArgs.Empty);
		}
	}

	public PathfindingResult FindLocation(IPathfindingContextProvider pathfindingContextProvider, WorldPosition start, PathfindingAStar.StopPredicate stopPredicate, PathfindingWorldContext searchArea = null, PathfindingFlags flags = PathfindingFlags.None)
	{
		// Search only enqueues valid neighbours, so no reached tile equals Invalid and only the
		// stop predicate can end the search; if the predicate accepts no tile, the result is null.
		return this.Search(pathfindingContextProvider.GenerateContext(), start, WorldPosition.Invalid, searchArea, flags, stopPredicate, null);
	}

	public PathfindingResult FindPath(IPathfindingContextProvider pathfindingContextProvider, WorldPosition start, WorldPosition goal, PathfindingManager.RequestMode requestMode = PathfindingManager.RequestMode.Default, PathfindingWorldContext worldContext = null, PathfindingFlags flags = PathfindingFlags.None, PathfindingAStar.StopPredicate stopPredicate = null)
	{
		// The search ends at the goal, or earlier at the first tile by step count that the
		// optional predicate accepts; an army standing on the goal does not block reaching it.
		return this.Search(pathfindingContextProvider.GenerateContext(), start, goal, worldContext, flags, stopPredicate, null);
	}

	public void FillWithValidLocation(IPathfindingContextProvider pathfindingContextProvider, WorldPosition start, PathfindingAStar.StopPredicate stopPredicate, ref List<WorldPosition> validPositions, PathfindingWorldContext pathfindingWorldContext = null, PathfindingFlags flags = PathfindingFlags.None)
	{
		if (validPositions == null)
		{
			validPositions = new List<WorldPosition>();
		}
		// With no goal to meet and no predicate, the search never stops early: it floods every
		// reachable tile, and the visitor appends each one, the start included. The result it
		// returns is dropped.
		this.Search(pathfindingContextProvider.GenerateContext(), start, WorldPosition.Invalid, pathfindingWorldContext, flags, null, validPositions.Add);
		// The predicate runs only afterwards, over the whole list, so entries that were in the
		// list before the call are filtered too, and the start stays only if the predicate accepts
		// (start, start).
		validPositions.RemoveAll((WorldPosition position) => !stopPredicate(start, position));
	}

	public float GetTileCost(WorldPosition position, PathfindingMovementCapacity movementCapacity, MajorEmpire referenceEmpire)
	{
		// Armies are ignored, so only the terrain decides the cost: 1 where the tile's capacities
		// meet the mover's, infinity anywhere else.
		return this.IsTilePassable(position, movementCapacity, PathfindingFlags.IgnoreArmies) ? 1f : float.PositiveInfinity;
	}

	public PathfindingMovementCapacity GetTileMovementCapacity(WorldPosition position, PathfindingFlags flags = PathfindingFlags.None)
	{
		// A tile outside the world allows no movement at all, so IsTilePassable rejects it for
		// every mover.
		if (!this.worldPositionningService.World.WorldParameters.Contains(position))
		{
			return PathfindingMovementCapacity.None;
		}
		if (!this.worldPositionningService.IsWaterTile(position))
		{
			return PathfindingMovementCapacity.Ground;
		}
		// A frozen water tile reports both Water and FrozenWater, so a mover with either capacity
		// can pass it; a land tile reports Ground alone.
		return this.worldPositionningService.IsFrozenWaterTile(position) ? (PathfindingMovementCapacity.Water | PathfindingMovementCapacity.FrozenWater) : PathfindingMovementCapacity.Water;
	}

	public float GetMaximumMovementPoints(WorldPosition position, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None)
	{
		PathfindingContext context = pathfindingContextProvider.GenerateContext();
		// Each call generates a fresh context and picks the water or the land maximum by the kind
		// of the tile itself.
		return this.worldPositionningService.IsWaterTile(position) ? context.MaximumMovementOnWater : context.MaximumMovementOnLand;
	}

	public float GetTransitionCost(WorldPosition start, WorldPosition goal, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null)
	{
		// A cost is either 1 or infinity, which keeps the uniform step cost that the breadth-first
		// Search relies on.
		return this.IsTransitionPassable(start, goal, pathfindingContextProvider, flags, worldContext) ? 1f : float.PositiveInfinity;
	}

	public float GetTransitionCost(WorldPosition start, WorldPosition goal, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None)
	{
		return this.IsTransitionPassable(start, goal, movementCapacity, flags) ? 1f : float.PositiveInfinity;
	}

	public bool IsTransitionPassable(WorldPosition start, WorldPosition goal, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null)
	{
		// The world context restricts only the goal tile; the start may lie outside it.
		return (worldContext == null || worldContext.WorldPositions.Contains(goal)) && this.IsTransitionPassable(start, goal, pathfindingContextProvider.GenerateContext().MovementCapacities, flags);
	}

	/// <summary>
	/// A move goes to a neighbouring tile that the mover can cross.
	/// </summary>
	public bool IsTransitionPassable(WorldPosition start, WorldPosition goal, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None)
	{
		// IgnoreArmies is always added, so an army on the goal never blocks the transition itself.
		// Any distance other than exactly 1 fails.
		return this.worldPositionningService.GetDistance(start, goal) == 1 && this.IsTilePassable(goal, movementCapacity, flags | PathfindingFlags.IgnoreArmies);
	}

	public bool IsTilePassable(WorldPosition tilePosition, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null)
	{
		return (worldContext == null || worldContext.WorldPositions.Contains(tilePosition)) && this.IsTilePassable(tilePosition, pathfindingContextProvider.GenerateContext().MovementCapacities, flags);
	}

	public bool IsTilePassable(WorldPosition tilePosition, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None)
	{
		// Example: a Ground mover on a Water tile gets Ground & Water = None and fails. On a land
		// tile it passes if IgnoreArmies is set or no army stands there.
		return (this.GetTileMovementCapacity(tilePosition, flags) & movementCapacity) != PathfindingMovementCapacity.None && ((flags & PathfindingFlags.IgnoreArmies) != PathfindingFlags.None || this.worldPositionningService.GetArmyAtPosition(tilePosition) == null);
	}

	public bool IsTileStopable(WorldPosition tilePosition, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null)
	{
		return this.IsTileStopable(tilePosition, pathfindingContextProvider.GenerateContext().MovementCapacities, flags);
	}

	public bool IsTileStopable(WorldPosition tilePosition, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None)
	{
		// A tile can be stopped on when it is inside the world and holds no army, whatever the
		// mover's capacities.
		return this.worldPositionningService.World.WorldParameters.Contains(tilePosition) && this.worldPositionningService.GetArmyAtPosition(tilePosition) == null;
	}

	public bool IsTileStopableAndPassable(WorldPosition tilePosition, IPathfindingContextProvider pathfindingContextProvider, PathfindingFlags flags = PathfindingFlags.None, PathfindingWorldContext worldContext = null)
	{
		// Passability applies the world context and the capacities; stopping then adds the no-army
		// rule, even when the flags ignore armies.
		return this.IsTilePassable(tilePosition, pathfindingContextProvider, flags, worldContext) && this.IsTileStopable(tilePosition, pathfindingContextProvider, flags, worldContext);
	}

	public bool IsTileStopableAndPassable(WorldPosition tilePosition, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags = PathfindingFlags.None)
	{
		return this.IsTilePassable(tilePosition, movementCapacity, flags) && this.IsTileStopable(tilePosition, movementCapacity, flags);
	}

	/// <summary>
	/// Gives the indices of the path's tiles where the mover's turns end: from its movement left,
	/// then a turn's full movement, each step costing its transition.
	/// </summary>
	private int[] GetControlPoints(PathfindingContext context, List<WorldPosition> path)
	{
		List<int> controlPoints = new List<int>();
		// The movement left this turn, for example a ratio of 0.5 of a maximum of 3 gives 1.5.
		float movement = context.CurrentMovementRatio * context.MaximumMovement;
		for (int index = 0; index + 1 < path.Count; index++)
		{
			// Armies are ignored here, so each adjacent step costs 1 even through occupied tiles.
			float cost = this.GetTransitionCost(path[index], path[index + 1], context.MovementCapacities, PathfindingFlags.IgnoreArmies);
			// Example: with 1.5 left, a full turn of 3 and five tiles at cost 1 per step, movement
			// falls to 0.5 after the first step. At index 1 the cost exceeds 0.5, so index 1
			// becomes a control point and movement resets to 3, then drops to 2, 1 and 0; the
			// result is [1]. A zero maximum never adds a point.
			if (cost > movement && context.MaximumMovement > 0f)
			{
				controlPoints.Add(index);
				movement = context.MaximumMovement;
			}
			movement -= cost;
		}
		return controlPoints.ToArray();
	}

	/// <summary>
	/// Searches the tiles outwards from the start, the nearest first: up to the goal, or the first
	/// tile that the predicate accepts; each tile reached is handed to the visitor. Returns the
	/// path found, from the start, or null.
	/// </summary>
	private PathfindingResult Search(PathfindingContext context, WorldPosition start, WorldPosition goal, PathfindingWorldContext worldContext, PathfindingFlags flags, PathfindingAStar.StopPredicate stopPredicate, Action<WorldPosition> visitor)
	{
		// Maps each reached tile to the tile it was reached from; a key being present also marks
		// that tile as already queued.
		Dictionary<WorldPosition, WorldPosition> cameFrom = new Dictionary<WorldPosition, WorldPosition>();
		Queue<WorldPosition> frontier = new Queue<WorldPosition>();
		// Invalid as the start's predecessor is what ends the walk back when the path is rebuilt.
		cameFrom[start] = WorldPosition.Invalid;
		// With a first-in first-out queue and unit steps, tiles leave the queue in order of step
		// count, so the first path found to any tile is a shortest one.
		frontier.Enqueue(start);
		while (frontier.Count > 0)
		{
			WorldPosition current = frontier.Dequeue();
			if (visitor != null)
			{
				// Every dequeued tile is visited, including the start and the tile that then ends
				// the search.
				visitor(current);
			}
			// The start itself is never tested against the predicate, so a location search always
			// moves at least one step.
			if (current == goal || (stopPredicate != null && current != start && stopPredicate(start, current)))
			{
				List<WorldPosition> path = new List<WorldPosition>();
				// Follows the predecessors back to the start, inserting each at the front, so the
				// path runs from the start to the current tile.
				for (WorldPosition tile = current; tile.IsValid; tile = cameFrom[tile])
				{
					path.Insert(0, tile);
				}
				return new PathfindingResult(new WorldPath(path)
				{
					PathfindingContext = context,
					ControlPoints = this.GetControlPoints(context, path)
				});
			}
			for (int orientation = 0; orientation < (int)WorldOrientation.Count; orientation++)
			{
				WorldPosition neighbour = this.worldPositionningService.GetNeighbourTile(current, (WorldOrientation)orientation, 1);
				// Armies on the goal tile are ignored, so a request can end on an occupied tile.
				PathfindingFlags tileFlags = (neighbour == goal) ? (flags | PathfindingFlags.IgnoreArmies) : flags;
				// A tile is enqueued only once, the first time it is reached, and only if it lies
				// in the world context when one is given.
				if (neighbour.IsValid && !cameFrom.ContainsKey(neighbour) && (worldContext == null || worldContext.WorldPositions.Contains(neighbour)) && this.IsTilePassable(neighbour, context.MovementCapacities, tileFlags))
				{
					cameFrom[neighbour] = current;
					frontier.Enqueue(neighbour);
				}
			}
		}
		// Reached when the frontier empties without meeting the goal or a tile the predicate
		// accepts.
		return null;
	}
}
