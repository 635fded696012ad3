/*
 * Turns one WorldPath into markers borrowed from an IPathPointProvider. Refresh serialises redraws
 * with isRefreshing and runs UpdatePath, which returns all current markers and walks the path
 * again. While walking, it tracks the movement ratio left in the pathfinding context, resets it at
 * each control point, and spawns movement dots, water transition markers and tile markers. Each
 * marker is coloured by whether it comes before the first control point, after it, or after an
 * impassable step. Every borrowed marker is kept in pointInstancesPool so Destroy can return it,
 * and Release returns everything and drops the services, after which Refresh does nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.View;
using Cyrotor.Unity.Game;

public partial class DefaultWorldPathRepresentation
{
    /// <summary>
    /// Selects the marker colour. Reachable applies before the first control point has been passed,
    /// Unreachable after it, and Invalid once a step with infinite transition cost has been met.
    /// </summary>
    private enum PathState
    {
        Reachable,
        Unreachable,
        Invalid
    }

    /// <summary>
    /// The path index of the current position. Tiles up to it and segments before it are not drawn.
    /// </summary>
    private int currentPositionIndexOnPath;
    /// <summary>
    /// Set while UpdatePath runs, so a second Refresh waits instead of drawing alongside the first.
    /// </summary>
    private bool isRefreshing;

    /// <summary>
    /// Markers this representation has borrowed from the provider and not yet returned.
    /// </summary>
    private List<PathPointInstance> pointInstancesPool;

    private IGlobalPositionningService globalPositionningService = null;
    private IPathPointProvider pathPointProvider = null;
    private IPathfindingService pathfindingService = null;
    private IVisibilityService visibilityService = null;
    private Cyrotor.Unity.View.ICursorService cursorService = null;
    private IWorldPositionningService worldPositionningService = null;

    private UnityEngine.Color currentTurnPathPointColor = UnityEngine.Color.white;
    private UnityEngine.Color damageInTerrainOutlineColor = UnityEngine.Color.red;
    private UnityEngine.Color invalidPathPointColor = UnityEngine.Color.red;
    private UnityEngine.Color nextTurnsPathPointColor = UnityEngine.Color.yellow;

    public DefaultWorldPathRepresentation(WorldPath worldPath, IPathPointProvider pathPointProvider, IGlobalPositionningService globalPositionningService, IPathfindingService pathfindingService, IVisibilityService visibilityService, int currentPositionIndexOnPath)
    {
        if (worldPath == null)
        {
            throw new ArgumentNullException("worldPath");
        }

        this.WorldPath = worldPath;
        this.pathPointProvider = pathPointProvider;
        this.globalPositionningService = globalPositionningService;
        this.pathfindingService = pathfindingService;
        this.visibilityService = visibilityService;
        this.currentPositionIndexOnPath = currentPositionIndexOnPath;
        // The cursor and world positioning services come from the global containers rather than
        // from the constructor. UpdatePath and SpawnPoint read the cursor.
        this.cursorService = Services.GetService<Cyrotor.Unity.View.ICursorService>();
        IGameService gameService = Services.GetService<IGameService>();
        this.worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
        // The colours are copied once, so later changes to the provider's colours show only in
        // representations built afterwards.
        this.currentTurnPathPointColor = this.pathPointProvider.GetCurrentTurnPathPointColor();
        this.nextTurnsPathPointColor = this.pathPointProvider.GetNextTurnsPathPointColor();
        this.invalidPathPointColor = this.pathPointProvider.GetInvalidPathPointColor();
        this.damageInTerrainOutlineColor = this.pathPointProvider.GetDamageInTerrainOutlineColor();
        this.pointInstancesPool = new List<PathPointInstance>(worldPath.Length);
    }

    public WorldPath WorldPath
    {
        get;
        private set;
    }

    public bool IsReleasing
    {
        get;
        private set;
    }

    /// <summary>
    /// A non-negative index replaces the stored current position even if this call then waits or
    /// exits; -1 keeps the stored one. The loop yields until any running refresh ends, then gives
    /// up if this representation is releasing or already released, which shows as a null provider.
    /// </summary>
    public IEnumerator Refresh(int currentPositionIndex = -1)
    {
        if( currentPositionIndex >= 0) 
        {
            this.currentPositionIndexOnPath = currentPositionIndex;
        }

        while (this.isRefreshing)
        {
            yield return null;
        }

        if (this.IsReleasing || this.pathPointProvider == null)
        {
            yield break;
        }

        this.isRefreshing = true;
        
        // UpdatePath does all its work before its only yield break, so one refresh draws the whole
        // path in a single step.
        yield return this.UpdatePath();

        this.isRefreshing = false;
    }

    public IEnumerator Release()
    {
        // While IsReleasing is set, GetPathPointInstance refuses markers and Refresh stops. The
        // provider must still be set when Destroy returns the markers, so it is cleared only
        // afterwards.
        this.IsReleasing = true;

        this.Destroy();
        this.globalPositionningService = null;
        this.pathfindingService = null;
        this.visibilityService = null;
        this.pathPointProvider = null;
        this.cursorService = null;

        // IsReleasing goes back to false here, but the null provider keeps Refresh from running
        // again.
        this.IsReleasing = false;

        yield break;
    }

    /// <summary>
    /// Returns every borrowed marker to the provider, which hides it and marks it free. This needs
    /// pathPointProvider to be non-null.
    /// </summary>
    private void Destroy()
    {
        for (int i = 0; i < this.pointInstancesPool.Count; i++)
        {
            this.pathPointProvider.ReleasePathPointInstance(this.pointInstancesPool[i]);
        }
        this.pointInstancesPool.Clear();
    }

    /// <summary>
    /// Records each marker it gets so Destroy can return it later. While releasing it returns null,
    /// and SpawnPoint then logs and skips the point.
    /// </summary>
    private PathPointInstance GetPathPointInstance(PathPointInstance.PathPointType pathPointType, int variationIndex)
    {
        if (this.IsReleasing)
        {
            return null;
        }

        PathPointInstance pathPointInstance = this.pathPointProvider.GetPathPointInstance(pathPointType, variationIndex);
        if (pathPointInstance != null)
        {
            this.pointInstancesPool.Add(pathPointInstance);
        }
        return pathPointInstance;
    }

    private UnityEngine.Vector3 GetPathPointPositionFromWorldPosition(WorldPosition worldPosition)
    {
        Diagnostics.Assert(this.globalPositionningService != null);
        UnityEngine.Vector3 position = this.globalPositionningService.Get3DPosition(worldPosition);
        Diagnostics.Assert(this.visibilityService != null);
        Diagnostics.Assert(this.WorldPath != null);
        // Without an empire in the context, the real height is kept. With one, a tile that empire
        // has not explored is placed at height 0 instead of at its terrain height.
        if (this.WorldPath.PathfindingContext != null && this.WorldPath.PathfindingContext.Empire != null)
        {
            if (!this.visibilityService.IsWorldPositionExploredFor(worldPosition, this.WorldPath.PathfindingContext.Empire))
            {
                position.y = 0.0f;
            }
        }
        return position;
    }

    private void MoveAt(GameObject pointGameObject, WorldPosition worldPosition, UnityEngine.Vector3 offset, UnityEngine.Vector3 orientation)
    {
        if (pointGameObject == null)
        {
            return;
        }

        WorldPatch worldPatch = this.globalPositionningService.GetWorldPatch(worldPosition);
        // The parent is set first and the world position after it, so the marker lands on the
        // computed spot under the patch's transform.
        pointGameObject.transform.parent = worldPatch.RootedTransform;
        pointGameObject.transform.position = this.GetPathPointPositionFromWorldPosition(worldPosition) + offset;
        
        // A zero orientation leaves the current rotation alone, which for a reused marker is
        // whatever its last use set.
        if (orientation != UnityEngine.Vector3.zero)
        {
            pointGameObject.transform.eulerAngles = orientation;
        }
    }

    private void SpawnPoint(PathPointInstance.PathPointType pathPointType, WorldPosition position, UnityEngine.Vector3 offset, UnityEngine.Vector3 orientation, PathState pathState, int nextControlPointIndex)
    {
        // On a control point tile, nextControlPointIndex has already been increased, so the first
        // control point asks for variation 0 and the second for variation 1. Other marker types
        // may pass values such as -1, which the provider ignores for them.
        PathPointInstance newPathPoint = this.GetPathPointInstance(pathPointType, nextControlPointIndex - 1);
        if (newPathPoint == null)
        {
            Diagnostics.LogError("Can't retrieve path point instance.");
            return;
        }

        WorldPathPoint worldPathPoint = newPathPoint.WorldPathPoint;
        if (worldPathPoint == null)
        {
            Diagnostics.LogError("Can't retrieve world path point.");
            return;
        }

        // From here on the marker counts as in use, and the provider will not lend it out again.
        newPathPoint.Representation = this;

        Color newColor = Color.clear;
        Color cursorColor = Color.clear;

        switch (pathState)
        {
            case PathState.Reachable:
                {
                    newColor = this.currentTurnPathPointColor;
                    break;
                }
            case PathState.Unreachable:
                {
                    newColor = this.nextTurnsPathPointColor;
                    break;
                }
            case PathState.Invalid:
                {
                    newColor = this.invalidPathPointColor;
                    break;
                }
        }

        PathfindingContext pathfindingContext = this.WorldPath.PathfindingContext;
        Empire empire = pathfindingContext != null ? pathfindingContext.Empire : null;

        // The damage outline needs all of the following: a path context with an empire, a tile
        // explored by that empire, an army cursor with an army, and the empire's
        // DepartmentOfDefense reporting the tile as harmful for that army.
        if (pathfindingContext != null && empire != null)
        {
            bool isPositionTargetByAnArmy = false;
            if (WorldPath.PathfindingContext != null && this.visibilityService.IsWorldPositionExploredFor(position, WorldPath.PathfindingContext.Empire))
            {
                bool isTileHarmfulForArmy = false;
                if (cursorService != null && cursorService.CurrentCursor != null && (cursorService.CurrentCursor as Cyrotor.Unity.View.ArmyWorldCursor) != null)
                {
                    ArmyWorldCursor awc = (cursorService.CurrentCursor as Cyrotor.Unity.View.ArmyWorldCursor);
                    if (awc != null)
                    {
                        Army army = awc.Army;
                        if (army != null)
                        {
                            DepartmentOfDefense departmentOfDefense = empire.GetAgency<DepartmentOfDefense>();
                            isTileHarmfulForArmy = departmentOfDefense.IsTileHarmfulForArmy(army, position);
                        }
                    }
                }

                if (isTileHarmfulForArmy)
                {
                    cursorColor = this.damageInTerrainOutlineColor;
                }
            }
        }

        // Colorize is skipped only when both colours are Color.clear, for example when the
        // configured state colour is clear and no outline applies.
        if (newColor != Color.clear || cursorColor != Color.clear)
        {
            worldPathPoint.Colorize(newColor, cursorColor);
        }

        this.MoveAt(worldPathPoint.gameObject, position, offset, orientation);
        worldPathPoint.gameObject.SetActive(true);
        worldPathPoint.enabled = true;
    }

    private IEnumerator UpdatePath()
    {
        // The previous markers are returned first, so each refresh starts from an empty set.
        this.Destroy();

        bool isAEncounterWorldCursor = this.cursorService.CurrentCursor is EncounterWorldCursor;

        PathfindingContext pathfindingContext = this.WorldPath.PathfindingContext;
        // Without a context on the path, a ground context is built locally for the cost queries
        // and is not stored on the path.
        if (pathfindingContext == null)
        {
            pathfindingContext = new PathfindingContext(GameEntityGUID.Zero, null, PathfindingMovementCapacity.Ground);
            pathfindingContext.RefreshProperties(1f, 4f, false, false, 4f, 4f);
        }
        // The loop writes CurrentMovementRatio on the path's own context, so the value is saved
        // here and restored at the end.
        float startMovementRatio = pathfindingContext.CurrentMovementRatio;

        int nextControlPointIndex = 0;
        bool pathInvalid = false;

        WorldPosition[] path = this.WorldPath.WorldPositions;
        for (int currentTurnIndex = 0; currentTurnIndex < path.Length; currentTurnIndex++)
        {
            WorldPosition worldPosition = path[currentTurnIndex];

            // A tile's state is taken before a control point on that tile raises the index, so the
            // first control point tile itself is still Reachable. For example, ControlPoints [2]
            // on a five-tile path makes tiles 0 to 2 Reachable, and the segment from tile 2 plus
            // tiles 3 and 4 Unreachable.
            PathState turnPathState = PathState.Invalid;
            if (!pathInvalid)
            {
                if (nextControlPointIndex > 0)
                {
                    turnPathState = PathState.Unreachable;
                }
                else
                {
                    turnPathState = PathState.Reachable;
                }
            }

            // If control point, start the next movement from full movement points
            bool isControlPoint = nextControlPointIndex < this.WorldPath.ControlPoints.Length
                && this.WorldPath.ControlPoints[nextControlPointIndex] == currentTurnIndex;

            // ControlPoints is compared only against the next expected entry, so its indices must
            // be ascending for each one to be found.
            if (isControlPoint)
            {
                ++nextControlPointIndex;
                pathfindingContext.CurrentMovementRatio = 1f;
            }

            if (currentTurnIndex < path.Length - 1)
            {
                WorldPosition nextPosition = path[currentTurnIndex + 1];
                PathfindingFlags pathfindingFlags = (PathfindingFlags)(isAEncounterWorldCursor ? 0x1015F : 0x1000);
                float transitionCost = this.pathfindingService.GetTransitionCost(worldPosition, nextPosition, pathfindingContext, pathfindingFlags);
                // A step's cost is taken as a share of the maximum movement points at the
                // destination. For example, cost 2 with a maximum of 8 removes 0.25. A maximum of
                // 0 makes the share infinite.
                float maximumMovementPoint = this.pathfindingService.GetMaximumMovementPoints(nextPosition, pathfindingContext, pathfindingFlags);
                
                float costRatio;
                if (maximumMovementPoint > 0f)
                {
                    costRatio = transitionCost / maximumMovementPoint;
                }
                else
                {
                    costRatio = float.PositiveInfinity;
                }

                pathfindingContext.CurrentMovementRatio -= costRatio;

                // The ratio is still updated for segments already travelled, so the ratio carried
                // into later steps includes the movement spent on them. Only their drawing is
                // skipped.
                if (currentTurnIndex < this.currentPositionIndexOnPath)
                {
                    continue;
                }

                // An impassable step draws nothing itself and makes every later tile and segment
                // Invalid.
                if (float.IsPositiveInfinity(transitionCost))
                {
                    pathInvalid = true;
                }
                else
                {
                    PathState interPositionState = PathState.Invalid;

                    if (!pathInvalid)
                    {
                        if (nextControlPointIndex > 0)
                        {
                            interPositionState = PathState.Unreachable;
                        }
                        else
                        {
                            interPositionState = PathState.Reachable;
                        }
                    }
                    
                    Diagnostics.Assert(this.visibilityService != null);
                    // A context without an empire counts as explored. Otherwise, if either end of
                    // the step is unexplored, both are treated as ground, so no water transition
                    // marker appears.
                    bool isBothPositionExplored = pathfindingContext.Empire == null || (this.visibilityService.IsWorldPositionExploredFor(worldPosition, pathfindingContext.Empire) && this.visibilityService.IsWorldPositionExploredFor(nextPosition, pathfindingContext.Empire));

                    PathfindingMovementCapacity movementCapacity1 = isBothPositionExplored ? this.pathfindingService.GetTileMovementCapacity(worldPosition, PathfindingFlags.None) : PathfindingMovementCapacity.Ground;
                    PathfindingMovementCapacity movementCapacity2 = isBothPositionExplored ? this.pathfindingService.GetTileMovementCapacity(nextPosition, PathfindingFlags.None) : PathfindingMovementCapacity.Ground;
                    
                    // Leaving or entering water draws one transition marker halfway along the step
                    // instead of movement dots.
                    if (movementCapacity1 == PathfindingMovementCapacity.Water && movementCapacity2 != PathfindingMovementCapacity.Water)
                    {
                        Vector3 offset;
                        Vector3 orientation;
                        this.ComputeOffset(worldPosition, nextPosition, 0.5f, out offset, out orientation);
                        this.SpawnPoint(PathPointInstance.PathPointType.TransitionFromWaterToGround, worldPosition, offset, orientation, interPositionState, nextControlPointIndex);
                    }
                    else if (movementCapacity2 == PathfindingMovementCapacity.Water && movementCapacity1 != PathfindingMovementCapacity.Water)
                    {
                        Vector3 offset;
                        Vector3 orientation;
                        this.ComputeOffset(worldPosition, nextPosition, 0.5f, out offset, out orientation);
                        this.SpawnPoint(PathPointInstance.PathPointType.TransitionFromGroundToWater, worldPosition, offset, orientation, interPositionState, nextControlPointIndex);
                    }
                    else
                    {
                        // Draws one dot per rounded cost unit, spread evenly along the step. A
                        // cost of 2 gives two dots at ratios 1/3 and 2/3, and a cost below 0.5
                        // gives none.
                        int interPointCount = Mathf.RoundToInt(transitionCost);
                        for (int interPointIndex = 0; interPointIndex < interPointCount; interPointIndex++)
                        {
                            float ratio = (float)(interPointIndex + 1) / (float)(interPointCount + 1);
                            Vector3 offset;
                            Vector3 orientation;
                            this.ComputeOffset(worldPosition, nextPosition, ratio, out offset, out orientation);
                            this.SpawnPoint(PathPointInstance.PathPointType.MovementPoint, worldPosition, offset, orientation, interPositionState, nextControlPointIndex);
                        }
                    }
                }
            }

            // The current tile and those before it get no marker, although the segment leaving the
            // current tile is drawn above. For example, with current index 2, tile markers start
            // at index 3.
            if (currentTurnIndex <= this.currentPositionIndexOnPath)
            {
                continue;
            }

            this.SpawnPoint((isControlPoint) ? PathPointInstance.PathPointType.ControlPoint : PathPointInstance.PathPointType.WorldPosition, 
                worldPosition,
                UnityEngine.Vector3.zero,
                UnityEngine.Vector3.zero,
                turnPathState, 
                nextControlPointIndex);

        }

        // Puts back the ratio saved before the loop, so drawing leaves the context's movement
        // state as it found it.
        pathfindingContext.CurrentMovementRatio = startMovementRatio;

        yield break;
    }
}
