/*
 * Shows the active player's own fortress on the world map as a cursor. On activation it takes the
 * Fortress passed in the parameters and checks that the active empire occupies it. It then focuses
 * on the fortress and builds a tile area from the fortress tile plus the facility tiles in its
 * region. That area feeds two visuals: a coloured boundary mesh parented under the fortress's
 * world entity, and instanced hex markers drawn into the owning terrain patch. Services arrive
 * through GameChange and WorldViewTechniqueChange, so activation relies on both having run first;
 * deactivation and game unload tear the visuals down and clear the shared fortress state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using UnityEngine;

public class FortressWorldCursor : WorldCursor
{
	/// <summary>
	/// Instantiated boundary prefab; while it is non-null CreateFortressBoundaryIFN skips creation,
	/// until teardown sets it back to null.
	/// </summary>
	private GameObject fortressBoundaryObject;
    /// <summary>
    /// Holds the instanced hex markers; a non-null value also stops CreateFortressHexFidsIFN from
    /// building them a second time.
    /// </summary>
    private WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContent;

    public FortressWorldCursor()
	{
	}

	/// <summary>
	/// Fortress currently shown; set on activation from the parameters and cleared on deactivation
	/// or game unload.
	/// </summary>
	public Fortress Fortress { get; private set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IPlayerControllerRepositoryService PlayerControllerRepositoryService { get; private set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IResourceRendererService ResourceRendererService { get; private set; }

    [Cyrotor.Unity.Framework.Ancillary]
    private IWorldEntityFactoryService WorldEntityFactoryService { get; set; }

    [Cyrotor.Unity.Framework.Ancillary]
    private IWorldPositionningService WorldPositionningService { get; set; }

    /// <summary>
    /// Tiles that the boundary and markers cover; rebuilt on each successful activation and reset
    /// to null on deactivation.
    /// </summary>
    private WorldArea WorldArea { get; set; }

    /// <summary>
    /// Ownership is compared by empire Index, not by reference; a null empire, a null fortress or
    /// an unoccupied fortress all yield false.
    /// </summary>
    public static bool CheckWhetherCanSelectOccupiedFortress(Empire empire, Fortress fortress)
    {
        if (empire != null && fortress != null && fortress.IsOccupied && fortress.Occupant.Index == empire.Index)
        {
            return true;
        }
        return false;
    }

    public override bool HandleCancelRequest()
    {
        // The shared selected region is cleared only when the base cursor accepted the cancel, so
        // a refused cancel keeps the selection.
        bool result = base.HandleCancelRequest();
        if (result)
        {
            WorldCursor.SelectedRegion = null;
        }
        return result;
    }

    protected override void GameChange(Cyrotor.Unity.Game.IGame game)
    {
        base.GameChange(game);
        if (game != null)
        {
            // Fetched on game load; OnCursorActivate asserts this service, so a missing one is
            // logged here as soon as the game arrives.
            this.PlayerControllerRepositoryService = game.Services.GetService<IPlayerControllerRepositoryService>();
            if (this.PlayerControllerRepositoryService == null)
            {
                Diagnostics.LogError("Invalid null player controller repository service.");
            }
            this.WorldPositionningService = game.Services.GetService<IWorldPositionningService>();
        }
        else
        {
            this.PlayerControllerRepositoryService = null;

            // Game unload releases the boundary. Reading MeshFilter.mesh gives the filter's own
            // mesh instance, which is detached and destroyed explicitly because destroying the
            // GameObject does not free it.
            if (this.fortressBoundaryObject != null)
            {
                MeshFilter component = this.fortressBoundaryObject.GetComponent<MeshFilter>();
                if (component != null)
                {
                    Mesh mesh = component.mesh;
                    component.mesh = null;
                    UnityEngine.Object.DestroyImmediate(mesh, true);
                }
                UnityEngine.Object.DestroyImmediate(this.fortressBoundaryObject);
                this.fortressBoundaryObject = null;
            }

            // Clearing the content removes the instanced hex markers before the reference is
            // dropped.
            if (this.worldEntityHelperContent != null)
            {
                this.worldEntityHelperContent.Clear();
                this.worldEntityHelperContent = null;
            }

            if (this.Fortress != null)
            {
                this.Fortress = null;
            }
        }
    }

    protected override void OnCursorActivate(bool activate, params object[] parameters)
    {
        base.OnCursorActivate(activate, parameters);
        if (activate)
        {
            // Activation needs the active player controller to find the empire that must own the
            // fortress.
            Diagnostics.Assert(!(this.PlayerControllerRepositoryService == null));
            if (this.Fortress != null)
            {
                this.Fortress = null;
            }
            if (parameters != null)
            {
                // Takes the first parameter whose runtime type is exactly Fortress, so subclasses
                // are not matched. If none is found, Fortress stays null and the ownership check
                // below fails.
                this.Fortress = (Fortress)(((IEnumerable<object>)parameters).FirstOrDefault((object iterator) => iterator != null && iterator.GetType() == typeof(Fortress)));
            }
            // The fortress must be occupied by the active player's empire; otherwise only a
            // warning is logged and nothing is drawn.
            if (!FortressWorldCursor.CheckWhetherCanSelectOccupiedFortress(this.PlayerControllerRepositoryService.ActivePlayerController.Empire as Empire, this.Fortress))
            {
                Diagnostics.LogWarning("Cannot select this fortress...");
            }
            else
            {
                base.Focus(this.Fortress, false);
                // Tiles are only collected for the active player's own fortress; otherwise
                // WorldArea keeps whatever it held before, or falls back to the fortress tile.
                if (this.ResourceRendererService != null && this.Fortress.Occupant == this.PlayerControllerRepositoryService.ActivePlayerController.Empire)
                {
                    this.ResourceRendererService.Clear();
                    if (this.WorldPositionningService != null)
                    {
                        this.ResourceRendererService.Add(this.Fortress.WorldPosition);
                        // A facility tile joins the area only when it is valid and lies in the
                        // fortress's own region; a facility whose tile reports another region
                        // index is left out.
                        for (int i = 0; i < this.Fortress.Facilities.Count; i++)
                        {
                            if (!(this.Fortress.Facilities[i] == null))
                            {
                                WorldPosition worldPosition = this.Fortress.Facilities[i].WorldPosition;
                                if (worldPosition.IsValid && this.WorldPositionningService.GetRegionIndex(worldPosition) == this.Fortress.Region.Index)
                                {
                                    this.ResourceRendererService.Add(worldPosition);
                                }
                            }
                        }
                        // Converts the positions added above into the area that both visuals read.
                        this.WorldArea = this.ResourceRendererService.FromPositionsToWorldArea();
                    }
                }
                // Fallback so the boundary and markers always have at least the fortress tile,
                // for example when the positionning or resource renderer service is absent.
                if (this.WorldArea == null)
                {
                    this.WorldArea = new WorldArea(new WorldPosition[]
                    {
                        this.Fortress.WorldPosition
                    });
                }
                // Boundary first, then markers; both read the Fortress and WorldArea set just
                // above.
                this.CreateFortressBoundaryIFN();
                this.CreateFortressHexFidsIFN();
            }
        }
        else
        {
            // Deactivation runs the same boundary and marker teardown as game unload. It also
            // clears the resource renderer and WorldArea, so the next activation starts from
            // scratch.
            if (this.fortressBoundaryObject != null)
            {
                MeshFilter component = this.fortressBoundaryObject.GetComponent<MeshFilter>();
                if (component != null)
                {
                    Mesh mesh = component.mesh;
                    component.mesh = null;
                    UnityEngine.Object.DestroyImmediate(mesh, true);
                }
                UnityEngine.Object.DestroyImmediate(this.fortressBoundaryObject);
                this.fortressBoundaryObject = null;
            }
            if (this.worldEntityHelperContent != null)
            {
                this.worldEntityHelperContent.Clear();
                this.worldEntityHelperContent = null;
            }
            if (this.ResourceRendererService != null)
            {
                this.ResourceRendererService.Clear();
            }
            if (this.Fortress != null)
            {
                this.Fortress = null;
            }
            this.WorldArea = null;
        }
    }

    protected override void WorldViewTechniqueChange(WorldViewTechnique technique)
    {
        base.WorldViewTechniqueChange(technique);
        if (technique != null)
        {
            // The resource renderer and entity factory come from the view technique, not from the
            // game, so they change independently of GameChange.
            this.ResourceRendererService = technique.Services.GetService<IResourceRendererService>();
            this.WorldEntityFactoryService = technique.Services.GetService<IWorldEntityFactoryService>();
        }
        else
        {
            this.ResourceRendererService = null;
            this.WorldEntityFactoryService = null;
        }
    }

    private void CreateFortressBoundaryIFN()
    {
        // Requires the Fortress and WorldArea set by OnCursorActivate. Without the entity factory
        // the boundary cannot be attached to the fortress, so the method returns early.
        Diagnostics.Assert(this.Fortress != null);
        Diagnostics.Assert(this.WorldArea != null);

        if (this.WorldEntityFactoryService == null)
        {
            return;
        }

        // Only one boundary is created per activation; the prefab is loaded from the Resources
        // folder and instantiated as a GameObject.
        if (this.fortressBoundaryObject == null)
        {
            UnityEngine.Object @object = Resources.Load("Prefabs/Cities/CityBoundary");
            if (@object != null)
            {
                this.fortressBoundaryObject = (UnityEngine.Object.Instantiate(@object) as GameObject);
                if (this.fortressBoundaryObject != null)
                {
                    Diagnostics.Assert(this.GlobalPositionningService != null);
                    Diagnostics.Assert(this.WorldPositionningService != null);

                    GameObject gameObject = null;
                    // The boundary is attached to the fortress's point-of-interest entity and
                    // raised 0.03 units along local Y above it.
                    if (this.WorldEntityFactoryService.TryGetValue(this.Fortress.PointOfInterest.GUID, out gameObject))
                    {
                        this.fortressBoundaryObject.transform.parent = gameObject.transform;
                        this.fortressBoundaryObject.transform.localPosition = new Vector3(0f, 0.03f, 0f);

                        WorldAreaHexagonRenderer component = fortressBoundaryObject.GetComponent<WorldAreaHexagonRenderer>();
                        Diagnostics.Assert(null != component);
                        if (component == null) { return; }

                        // An unoccupied fortress draws grey; otherwise the boundary takes the
                        // occupant empire's colour.
                        Color color = (this.Fortress.Occupant == null) ? Color.grey : this.Fortress.Occupant.Color;
                        component.SetColor(color);
                        // The outline is built from the area's tiles, with the fortress tile
                        // passed as its reference position.
                        component.SetWorldArea(this.WorldArea.WorldPositions, this.Fortress.WorldPosition, this.GlobalPositionningService);
                        component.SetMaterialSelectionStatus(false, true, true);
                        component.SetOnDestroyLaunchAutokillAnimation(0.5f);
                    }
                }
            }
        }
    }

    private void CreateFortressHexFidsIFN()
    {
        // Markers already exist for this activation.
        if (this.worldEntityHelperContent != null)
        {
            return;
        }
        // Markers are drawn only under the default world view technique; with any other technique
        // the method returns without drawing them.
        WorldView worldView = this.ViewService.CurrentView as WorldView;
        DefaultWorldViewTechnique worldViewTechnique = worldView.CurrentWorldViewTechnique as DefaultWorldViewTechnique;
        if (worldViewTechnique == null)
        {
            return;
        }
        GameObject gameObject = null;
        if (!this.WorldEntityFactoryService.TryGetValue(this.Fortress.PointOfInterest.GUID, out gameObject))
        {
            return;
        }
        WorldPatch worldPatch = null;
        // Walks up from the fortress entity's parent until a WorldPatch component is found; the
        // markers are drawn into that patch's terrain renderer.
        Transform transform = gameObject.transform.parent;
        while (worldPatch == null && transform != null)
        {
            worldPatch = transform.GetComponent<WorldPatch>();
            transform = transform.parent;
        }
        if (worldPatch == null)
        {
            return;
        }
        AbstractTerrainPatchRenderer abstractTerrainPatchRenderer = null;
        if (!worldPatch.TryGetPatchRenderer<AbstractTerrainPatchRenderer>(out abstractTerrainPatchRenderer) || abstractTerrainPatchRenderer == null)
        {
            return;
        }
        
        // Two instanced mesh blocks on the Fids layer with different per-instance data layouts;
        // SpawnOnePrefab fills both through its ref parameters.
        this.worldEntityHelperContent = new WorldEntityHelper.WorldEntityHelperContent();

        InstanciedMeshBlock instanciedMeshBlock = this.worldEntityHelperContent.GetOrCreateInstanciedMeshBlock(
            worldViewTechnique.HxTechniqueGraphicData.InstanciedMeshHolders, 
            PrimitiveLayerMask.Fids, 
            InstanciedMeshHelpers.PositionForwardScaleZPixelsPerInstance);
        InstanciedMeshBlock instanciedMeshBlock2 = this.worldEntityHelperContent.GetOrCreateInstanciedMeshBlock(
            worldViewTechnique.HxTechniqueGraphicData.InstanciedMeshHolders, 
            PrimitiveLayerMask.Fids, 
            InstanciedMeshHelpers.PositionTexCoordWorldScaleTextureScalePixelsPerInstance);

        for (int i = 0; i < this.WorldArea.WorldPositions.Count; i++)
        {
        	// Each tile becomes an absolute 2D position, and subtracting the patch offset makes it
        	// patch-local; for example, x 130 with OffsetX 100 gives 30.
        	Vector3 worldPosition = abstractTerrainPatchRenderer.GlobalPositionningService.GetAbsoluteWorldPosition2D(this.WorldArea.WorldPositions[i]);
        	worldPosition.x = worldPosition.x - abstractTerrainPatchRenderer.OffsetX;
        	worldPosition.z = worldPosition.z - abstractTerrainPatchRenderer.OffsetZ;
            InstancingHelper.SpawnOnePrefab(abstractTerrainPatchRenderer, worldViewTechnique, worldViewTechnique.HxTechniqueGraphicData.AllResourceFidsGraphicDatas.CityExploitationHexaData, worldPosition, this.WorldArea.WorldPositions[i].Row, this.WorldArea.WorldPositions[i].Column, null, PrimitiveLayerMask.Fids, ref instanciedMeshBlock, PrimitiveLayerMask.Fids, ref instanciedMeshBlock2, false, 0, 0);
        }
        
        // The open blocks are closed against the patch renderer before the markers are shown.
        this.worldEntityHelperContent.CloseInstanciedMeshBlockIFN(abstractTerrainPatchRenderer);
        this.worldEntityHelperContent.Show();
    }
}
