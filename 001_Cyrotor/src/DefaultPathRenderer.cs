/*
 * Draws world paths as pooled marker objects and lends those markers to per-path representations.
 * BindServices must run first, because it fetches the positioning, pathfinding and visibility
 * services and builds one pool list per PathPointInstance.PathPointType. RenderPath and RemovePath
 * keep one DefaultWorldPathRepresentation per WorldPath in renderingPath and start its Refresh or
 * Release as coroutines, whose exceptions are only logged. Representations call back through
 * IPathPointProvider: GetPathPointInstance borrows a marker and ReleasePathPointInstance returns
 * it. A marker with a null Representation counts as free, and pooled GameObjects are destroyed
 * only in Unload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.UserInterface;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.View;
using UnityEngine;

public class DefaultPathRenderer : WorldViewTechniqueAncillary, IService, IPathRendererService, IPathPointProvider
{
    /// <summary>
    /// A prefab is picked by a control point's variation index, which
    /// DefaultWorldPathRepresentation derives from the control point's order on the path. Indices
    /// out of range are clamped in GetPathPointInstance.
    /// </summary>
    public GameObject[] ControlPointPrefabs;

    public GameObject MovementPointPrefab;

    public GameObject PathPointPrefab;

    public Color CurrentTurnPathPointColor = Color.white;

    public Color NextTurnsPathPointColor = Color.yellow;

    public Color InvalidPathPointColor = Color.red;

    public Color DamageInTerrainOutlineColor = Color.red;

    private IGlobalPositionningService globalPositionningService;

    private IPathfindingService pathfindingService;

    private IVisibilityService visibilityService;

    /// <summary>
    /// Holds one list per PathPointType, indexed by the enum's integer value. Each list keeps every
    /// marker created for that type, whether in use or free, until Unload destroys them.
    /// </summary>
    private List<PathPointInstance>[] pathPointInstancesPoolByType;

    /// <summary>
    /// The key is the WorldPath given to RenderPath. Calling RenderPath again with the same key
    /// refreshes the existing representation instead of creating a new one.
    /// </summary>
    private Dictionary<WorldPath, DefaultWorldPathRepresentation> renderingPath = new Dictionary<WorldPath, DefaultWorldPathRepresentation>();

    public override IEnumerator BindServices(IServiceContainer serviceContainer)
    {
        yield return base.BindServices(serviceContainer);

        yield return this.BindService<IGlobalPositionningService>(serviceContainer, service =>
        {
            this.globalPositionningService = service;
        });

        // The array is sized from the enum so that the (int)pathPointType cast in
        // GetPathPointInstance stays in range. This relies on the enum values running from 0
        // without gaps, as declared: five types give five lists.
        int pathPointTypeCount = Enum.GetValues(typeof(PathPointInstance.PathPointType)).Length;
        this.pathPointInstancesPoolByType = new List<PathPointInstance>[pathPointTypeCount];
        for (int i = 0; i < this.pathPointInstancesPoolByType.Length; i++)
        {
            this.pathPointInstancesPoolByType[i] = new List<PathPointInstance>();
        }

        // Pathfinding and visibility come from the running game's own service container, so a game
        // must exist when this binds.
        IGameService gameService = Services.GetService<IGameService>();
        Diagnostics.Assert(gameService != null && gameService.Game != null);

        this.pathfindingService = gameService.Game.Services.GetService<IPathfindingService>();
        Diagnostics.Assert(this.pathfindingService != null);

        this.visibilityService = gameService.Game.Services.GetService<IVisibilityService>();
        Diagnostics.Assert(this.visibilityService != null);

        // The service is registered after the pools and services are set, so a caller that finds
        // it sees them ready.
        serviceContainer.AddService<IPathRendererService>(this);
    }

    public override void Unload()
    {
        base.Unload();
        // Clear drops every representation first. The loop below then destroys every pooled
        // GameObject, whether free or still marked in use, and empties the lists.
        Clear();

        Diagnostics.Assert(this.pathPointInstancesPoolByType != null);
        for (int pathPointTypeIndex = 0; pathPointTypeIndex < this.pathPointInstancesPoolByType.Length; pathPointTypeIndex++)
        {
            List<PathPointInstance> pathPointInstances = this.pathPointInstancesPoolByType[pathPointTypeIndex];
            Diagnostics.Assert(pathPointInstances != null);
            for (int pathPointInstanceIndex = 0; pathPointInstanceIndex < pathPointInstances.Count; pathPointInstanceIndex++)
            {
                PathPointInstance pathPointInstance = pathPointInstances[pathPointInstanceIndex];
                Diagnostics.Assert(pathPointInstance != null);
                Destroy(pathPointInstance.WorldPathPoint.gameObject);
            }
            pathPointInstances.Clear();
        }

        this.globalPositionningService = null;
        this.pathfindingService = null; 
        this.visibilityService = null; 
    }

    public void Clear()
    {
        // Each representation releases in its own coroutine. The dictionary is emptied straight
        // away, so a RenderPath after Clear builds a fresh representation even if an old Release
        // has not finished.
        foreach (KeyValuePair<WorldPath, DefaultWorldPathRepresentation> pair in this.renderingPath)
        {
            this.StartCoroutine(pair.Value.Release(), this.WorldPathRepresentation_Release_ExceptionHandler);
        }
        this.renderingPath.Clear();
    }

    #region IPathPointProvider implementation

    public Color GetDamageInTerrainOutlineColor()
    {
        return this.DamageInTerrainOutlineColor;
    }

    public Color GetCurrentTurnPathPointColor()
    {
        return this.CurrentTurnPathPointColor;
    }

    public Color GetInvalidPathPointColor()
    {
        return this.InvalidPathPointColor;
    }

    public Color GetNextTurnsPathPointColor()
    {
        return this.NextTurnsPathPointColor;
    }

    /// <summary>
    /// Scans the type's list for a free marker and returns the first one that fits; otherwise it
    /// instantiates a new marker and adds it to the list. The returned marker stays free until the
    /// caller sets its Representation. Returns null if the GameObject cannot be made or has no
    /// WorldPathPoint.
    /// </summary>
    public PathPointInstance GetPathPointInstance(PathPointInstance.PathPointType pathPointType, int variationIndex = 0)
    {
        List<PathPointInstance> pathPointInstances = this.pathPointInstancesPoolByType[(int)pathPointType];
        for (int i = 0; i < pathPointInstances.Count; i++)
        {
            PathPointInstance pathPointInstance = pathPointInstances[i];
            Diagnostics.Assert(pathPointInstance != null);
            // A marker is free when its Representation is null. Non-control types have one prefab
            // each, so any free marker fits; control points must also match the stored variation,
            // so a free variation-0 marker is not handed out for variation 1.
            if (pathPointInstance.Representation == null)
            {
                // Reuse only if it is the same model
                if (pathPointType != PathPointInstance.PathPointType.ControlPoint || pathPointInstance.VariationIndex == variationIndex)
                {
                    return pathPointInstance;
                }
            }
        }

        GameObject newPointGameObject = null;
        switch (pathPointType)
        {
            case PathPointInstance.PathPointType.MovementPoint:
                {
                    newPointGameObject = Instantiate(this.MovementPointPrefab) as GameObject;
                    break;
                }
            case PathPointInstance.PathPointType.WorldPosition:
                {
                    newPointGameObject = Instantiate(this.PathPointPrefab) as GameObject;
                    break;
                }
            case PathPointInstance.PathPointType.ControlPoint:
                {
                    // The variation is clamped to the array: with 3 prefabs, variation 4 uses
                    // prefab 2 and variation -1 uses prefab 0. The instance still stores the
                    // unclamped value, and that value is what the reuse check compares.
                    GameObject controlPointPrefab = this.ControlPointPrefabs[Mathf.Clamp(variationIndex, 0, this.ControlPointPrefabs.Length - 1)];
                    newPointGameObject = Instantiate(controlPointPrefab) as GameObject;
                    break;
                }
            case PathPointInstance.PathPointType.TransitionFromWaterToGround:
            case PathPointInstance.PathPointType.TransitionFromGroundToWater:
                {
                    // Transition markers are created by name through the world entity mapping,
                    // e.g. "DefaultPathRenderer.TransitionFromWaterToGround". If that service is
                    // missing, the object stays null and the error below is logged.
                    IWorldEntityMappingService wordEntityMappingService = this.WorldViewTechnique.Services.GetService<IWorldEntityMappingService>();
                    if (wordEntityMappingService != null)
                    {
                        newPointGameObject = wordEntityMappingService.Instantiate(null, "DefaultPathRenderer." + pathPointType, null);
                    }
                }
                break;
        }
        if (newPointGameObject == null)
        {
            Diagnostics.LogError("PathPoint GameObject could not be created.");
            return null;
        }

        WorldPathPoint worldPathPoint = newPointGameObject.GetComponent<WorldPathPoint>();
        if (worldPathPoint == null)
        {
            Diagnostics.LogError("PathPoint GameObject does not contains a WorldPathPoint component.");
            // The unusable object is removed at once and never joins the pool.
            DestroyImmediate(newPointGameObject);
            return null;
        }

        PathPointInstance pathPoint = new PathPointInstance(pathPointType, worldPathPoint, variationIndex);
        pathPointInstances.Add(pathPoint);
        return pathPoint;
    }

    /// <summary>
    /// Only paths already in renderingPath are refreshed. The new index found by GetCurrentPosition
    /// is passed to Refresh, which keeps it for later refreshes.
    /// </summary>
    public void RefreshCurrentPosition(WorldPath worldPath, WorldPosition currentPositionOnPath)
    {
        DefaultWorldPathRepresentation renderPath;
        if (this.renderingPath.TryGetValue(worldPath, out renderPath))
        {
            int currentPositionIndex = this.GetCurrentPosition(worldPath, currentPositionOnPath);
            this.StartCoroutine(renderPath.Refresh(currentPositionIndex), this.WorldPathRepresentation_Refresh_ExceptionHandler);
        }
    }

    /// <summary>
    /// The GameObject is only hidden, not destroyed. Clearing Representation lets
    /// GetPathPointInstance hand the marker out again.
    /// </summary>
    public void ReleasePathPointInstance(PathPointInstance pathPointInstance)
    {
        Diagnostics.Assert(pathPointInstance != null && pathPointInstance.WorldPathPoint.gameObject != null);
        pathPointInstance.WorldPathPoint.gameObject.SetActive(false);
        pathPointInstance.Representation = null;
    }
    #endregion IPathPointProvider implementation 

    #region IPathRendererService implementation

    /// <summary>
    /// The entry is removed before the release starts, so a RenderPath for the same path right
    /// afterwards gets a new representation.
    /// </summary>
    public void RemovePath(WorldPath worldPath)
    {
        DefaultWorldPathRepresentation renderPath;
        if (this.renderingPath.TryGetValue(worldPath, out renderPath))
        {
            this.renderingPath.Remove(worldPath);
            this.StartCoroutine(renderPath.Release(), this.WorldPathRepresentation_Release_ExceptionHandler);
        }
    }

    public void RenderPath(WorldPath worldPath, WorldPosition currentPositionOnPath)
    {
        if (worldPath == null)
        {
            return;
        }

        Diagnostics.Assert(this.renderingPath != null);

        // The current position is applied only when the representation is first created. For an
        // existing one, Refresh starts without an index and keeps the index it has, so position
        // changes go through RefreshCurrentPosition.
        if (!this.renderingPath.ContainsKey(worldPath))
        {
            int currentPositionIndex = this.GetCurrentPosition(worldPath, currentPositionOnPath);
            var worldPathRepresentation = new DefaultWorldPathRepresentation(worldPath,
                 this,
                 this.globalPositionningService,
                 this.pathfindingService,
                 this.visibilityService,
                 currentPositionIndex);
            this.renderingPath.Add(worldPath, worldPathRepresentation);
        }

        Diagnostics.Assert(this.renderingPath[worldPath] != null);

        this.StartCoroutine(this.renderingPath[worldPath].Refresh(), this.WorldPathRepresentation_Refresh_ExceptionHandler);
    }

    #endregion

    #region Private implementaion

    /// <summary>
    /// Returns the index of the first path position equal to worldPosition, e.g. 1 for B in [A, B,
    /// C]. An invalid position, a path without positions, or a position not on the path all give 0.
    /// </summary>
    private int GetCurrentPosition(WorldPath worldPath, WorldPosition worldPosition)
    {
        if (worldPath == null || worldPath.WorldPositions == null || !worldPosition.IsValid) 
        {
            return 0; // movement started, the current position is not set
        }

        for (int i = 0; i < worldPath.WorldPositions.Length; i++)
        {
            if (worldPath.WorldPositions[i] == worldPosition)
            {
                return i;
            }
        }

        return 0; // movement started, the current position is not set
    }

    /// <summary>
    /// Both handlers only log the exception; the failed coroutine is not restarted.
    /// </summary>
    private void WorldPathRepresentation_Refresh_ExceptionHandler(object sender, CoroutineExceptionEventArgs e)
    {
        Diagnostics.LogError("The path renderer has caught an exception while refreshing: {0}", e.Exception.ToString());
    }

    private void WorldPathRepresentation_Release_ExceptionHandler(object sender, CoroutineExceptionEventArgs e)
    {
        Diagnostics.LogError("The path renderer has caught an exception while releasing: {0}", e.Exception.ToString());
    }

    #endregion
}
