/*
 * Runs a placement cursor that lets the player move a city's dry dock to one of the city's
 * district tiles. On activation it takes the City from its parameters, spawns a destination marker
 * on each district that is a water tile whose terrain name lacks "InlandWaters", and parks a
 * hidden main cursor object at the city. Highlight changes show and aim that cursor at the hovered
 * target, and record the target only if it passes the same terrain test. A left click posts an
 * OrderChangeDryDockWorldPosition for the recorded target and leaves the cursor.
 * WorldPositionningService comes from GameChange and WorldEntityMappingService from
 * WorldViewTechniqueChange; both are used without null checks, so both must be set before
 * activation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.View;
using UnityEngine;

public class DryDockDistrictWorldPlacementCursor : WorldCursor, IWorldPlacementCursorWithCaption
{
    public static StaticString LayerName = "DryDockDistrictWorldPlacementCursor";

    /// <summary>
    /// Destination markers spawned by GenerateTransferTarget, one for each qualifying district
    /// whose prefab instantiated; GenerateTargets clears the list and DestroyHighlights destroys
    /// the objects.
    /// </summary>
    protected List<GameObject> gameObjects = new List<GameObject>();

    /// <summary>
    /// Left clicks are not treated as "back" here because OnCursorClick handles them itself, and
    /// selection is turned off since the cursor only uses highlighting.
    /// </summary>
    public DryDockDistrictWorldPlacementCursor()
    {
        base.IsStatic = true;
        this.IsAbleToBackOnLeftClick = false;
        base.AllowSelection = false;
    }    

    string IWorldPlacementCursorWithCaption.CaptionText
    {
        get
        {
            return "%DryDockDistrictCursorCaption";
        }
    }

    [Ancillary]
    protected IWorldEntityMappingService WorldEntityMappingService { get; private set; }

    [Ancillary]
    protected IWorldPositionningService WorldPositionningService { get; private set; }

    protected City City { get; set; }

    private GameObject Cursor { get; set; }

    private CursorTarget HighlightedCursorTarget { get; set; }

    /// <summary>
    /// Fetches the positioning service from the current game's services, and clears it when the
    /// game goes away.
    /// </summary>
    protected override void GameChange(IGame game)
    {
        base.GameChange(game);

        if (game != null)
        {
            this.WorldPositionningService = ((Cyrotor.Unity.Framework.IServiceProvider)GameService.Game.Services).GetService<IWorldPositionningService>();
        }
        else
        {
            this.WorldPositionningService = null;
        }
    }

    protected override void OnCursorActivate(bool activate, params object[] parameters)
    {
        base.OnCursorActivate(activate);

        if (activate)
        {
            this.OnCursorActivate(parameters);
        }
        else
        {
            this.OnCursorDeactivate();
        }
    }

    /// <summary>
    /// parameters[0] must be the City to act on; an empty array or any other type calls Back and
    /// does nothing else. The main cursor object is instantiated once and reused on later
    /// activations.
    /// </summary>
    protected virtual void OnCursorActivate(params object[] parameters)
    {
        if (parameters.Length <= 0)
        {
            this.Back();
            return;
        }

        if(!(parameters[0] is City))
        {
            this.Back();
            return;
        }
        
        this.City = parameters[0] as City;

        this.GenerateTargets();

        if (Cursor == null)
        {
            GameObject gameObject = this.WorldEntityMappingService.Instantiate(null, "TransferUnitsPlacementCursor");
            if (gameObject != null)
            {
                Cursor = gameObject;
            }
        }

        if (Cursor != null)
        {
            // Parents to the patch's rooted transform and resets the local pose, then sets the
            // world position so the cursor sits on the city's 3D position whatever the patch
            // offset is; it stays hidden until a target is highlighted.
            WorldPatch worldPatch = GlobalPositionningService.GetWorldPatch(City.WorldPosition);
            Cursor.transform.parent = worldPatch.RootedTransform;
            Cursor.transform.localPosition = Vector3.zero;
            Cursor.transform.localRotation = Quaternion.identity;
            Vector3 position = GlobalPositionningService.Get3DPosition(City.WorldPosition);
            Cursor.transform.position = position;
            Cursor.SetActive(false);
        }
    }

    /// <summary>
    /// Only the left button is handled, and every left click ends the cursor through Back; the
    /// order is posted only when OnHighlightChanged has accepted a target.
    /// </summary>
    protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
    {
        base.OnCursorClick(mouseButton, cursorTargets);

        switch (mouseButton)
        {
            case MouseButton.Left:
                {
                    if (HighlightedCursorTarget != null)
                    {
                        IPlayerControllerRepositoryService playerControllerRepositoryService = GameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
                        if (playerControllerRepositoryService != null)
                        {
                            // The target's transform position is converted back to a world
                            // position, so the order uses the tile the marker sits on.
                            WorldPosition worldPosition = GlobalPositionningService.GetWorldPosition(HighlightedCursorTarget.transform.position);
                            OrderChangeDryDockWorldPosition order = new OrderChangeDryDockWorldPosition(City.Empire.Index, City.GUID, worldPosition);
                            playerControllerRepositoryService.ActivePlayerController.PostOrder(order);
                        }

                        this.Back();
                    }
                    else
                    {
                        this.Back();
                    }

                }
                break;
        }
    }

    /// <summary>
    /// Destroys the marker objects but leaves their entries in the list until GenerateTargets
    /// clears it.
    /// </summary>
    protected virtual void DestroyHighlights()
    {
        for (int i = 0; i < gameObjects.Count; i++)
        {
            UnityEngine.Object.Destroy(gameObjects[i]);
        }
    }

    protected virtual void OnCursorDeactivate()
    {
        this.DestroyHighlights();

        if (Cursor != null)
        {
            Cursor.SetActive(false);
        }
    }

    /// <summary>
    /// Recomputes from scratch on each change: it hides the cursor, drops the "ArmyActionValid"
    /// mouse key, clears the accepted target, then looks only at the first highlighted target
    /// because of the break. The cursor and key appear for any highlighted target.
    /// HighlightedCursorTarget is set only for a water tile whose terrain value is in the name
    /// table and whose name lacks "InlandWaters".
    /// </summary>
    protected override void OnHighlightChanged(CursorTarget[] cursorTargets, List<CursorTarget> highlightedCursorTarget)
    {
        base.OnHighlightChanged(cursorTargets, highlightedCursorTarget);

        if (Cursor != null)
        {
            Cursor.SetActive(false);
        }

        RemoveMouseCursorKeyIFN("ArmyActionValid");

        HighlightedCursorTarget = null;

        for (int i = 0; i < cursorTargets.Length; i++)
        {
            if (cursorTargets[i].Highlighted)
            {
                if (Cursor != null)
                {
                    Cursor.SetActive(true);

                    AddMouseCursorKey("ArmyActionValid");

                    // Turns the cursor to face from the city toward the hovered target.
                    Vector3 forward = cursorTargets[i].transform.position - Cursor.transform.position;
                    forward.Normalize();
                    Cursor.transform.forward = forward;
                }

                WorldPosition worldPosition = GlobalPositionningService.GetWorldPosition(cursorTargets[i].transform.position);
                if (this.WorldPositionningService.IsWaterTile(worldPosition))
                {
                    // Same terrain lookup as GenerateTargets, so accepted targets match the tiles
                    // that received markers.
                    Cyrotor.Utilities.Maps.GridMap<byte> worldTerrainMap = ((GameService.Game as Game).World.Atlas.GetMap(WorldAtlas.Maps.Terrain)) as Cyrotor.Utilities.Maps.GridMap<byte>;
                    Cyrotor.Utilities.Maps.Map<TerrainTypeName> worldTerrainTypeNameTable = ((GameService.Game as Game).World.Atlas.GetMap(WorldAtlas.Tables.Terrains)) as Cyrotor.Utilities.Maps.Map<TerrainTypeName>;

                    byte worldTerrainTypeValue = worldTerrainMap.GetValue(worldPosition);
                    StaticString worldTerrainType = StaticString.Empty;

                    if (worldTerrainTypeNameTable.Data.TryGetValue(worldTerrainTypeValue, ref worldTerrainType))
                    {
                        if (worldTerrainType.ToString().IndexOf("InlandWaters") == -1)
                        {
                            HighlightedCursorTarget = cursorTargets[i];
                        }
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// Refreshes the mapping service used to instantiate the cursor and markers; a null technique
    /// clears it.
    /// </summary>
    protected override void WorldViewTechniqueChange(WorldViewTechnique technique)
    {
        base.WorldViewTechniqueChange(technique);

        if (technique != null)
        {
            this.WorldEntityMappingService = technique.GetService<IWorldEntityMappingService>();
        }
        else
        {
            this.WorldEntityMappingService = null;
        }
    }

    /// <summary>
    /// Rebuilds the markers after destroying the current ones.
    /// </summary>
    protected virtual void ResetHightlights()
    {
        this.DestroyHighlights();
        this.GenerateTargets();
    }

    /// <summary>
    /// Returns early without a city or districts. For each district on a water tile, it looks up
    /// the terrain byte in the name table. Values missing from the table are skipped, as are names
    /// containing "InlandWaters", and the rest get a marker. For example, a district on an
    /// "InlandWaters" tile gets no marker and cannot be accepted by OnHighlightChanged either.
    /// </summary>
    private void GenerateTargets()
    {
        if( this.City == null || this.City.Districts == null)
        {
            return;
        }

        this.gameObjects.Clear();

        Cyrotor.Utilities.Maps.GridMap<byte> worldTerrainMap = ((GameService.Game as Game).World.Atlas.GetMap(WorldAtlas.Maps.Terrain)) as Cyrotor.Utilities.Maps.GridMap<byte>;
        Cyrotor.Utilities.Maps.Map<TerrainTypeName> worldTerrainTypeNameTable = ((GameService.Game as Game).World.Atlas.GetMap(WorldAtlas.Tables.Terrains)) as Cyrotor.Utilities.Maps.Map<TerrainTypeName>;

        for (int i = 0; i < City.Districts.Count; i++)
        {
            if (this.WorldPositionningService.IsWaterTile(this.City.Districts[i].WorldPosition))
            {
                byte worldTerrainTypeValue = worldTerrainMap.GetValue(this.City.Districts[i].WorldPosition);
                StaticString worldTerrainType = StaticString.Empty;

                if (worldTerrainTypeNameTable.Data.TryGetValue(worldTerrainTypeValue, ref worldTerrainType))
                {
                    if (worldTerrainType.ToString().IndexOf("InlandWaters") == -1)
                    {
                        this.GenerateTransferTarget(this.City.Districts[i].WorldPosition);
                    }
                }
            }            
        }        
    }

    /// <summary>
    /// A failed instantiation skips this position without adding a null entry. Otherwise the marker
    /// is placed the same way as the main cursor: parented, local pose reset, world position set,
    /// then shown.
    /// </summary>
    private void GenerateTransferTarget(WorldPosition worldPosition)
    {
        GameObject gameObject = this.WorldEntityMappingService.Instantiate(null, "TransferUnitsPlacementCursor.Destination");
        if (gameObject == null)
        {
            return;
        }

        gameObjects.Add(gameObject);

        WorldPatch worldPatch = GlobalPositionningService.GetWorldPatch(worldPosition);
        Vector3 position = GlobalPositionningService.Get3DPosition(worldPosition);

        gameObjects[gameObjects.Count - 1].transform.parent = worldPatch.RootedTransform;
        gameObjects[gameObjects.Count - 1].transform.localPosition = Vector3.zero;
        gameObjects[gameObjects.Count - 1].transform.localRotation = Quaternion.identity;
        gameObjects[gameObjects.Count - 1].transform.position = position;
        gameObjects[gameObjects.Count - 1].SetActive(true);
    }
}
