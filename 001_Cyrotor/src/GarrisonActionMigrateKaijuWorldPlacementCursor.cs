/*
 * Placement cursor that lets the player choose a tile to relocate a kaiju garrison. Activation
 * takes the GarrisonAction from the parameters, subscribes to highlighted-position changes and
 * builds a hidden ghost model for the kaiju type. Each highlight change moves the ghost, shows it
 * only on explored tiles and tints it by whether the kaiju may settle there. A left click
 * validates the current tile, asks the kaiju's major empire to relocate it, and closes the cursor
 * in every case. Deactivation and game unload destroy the ghost, and deactivation also
 * unsubscribes from the highlight event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.View;
using UnityEngine;

public class GarrisonActionMigrateKaijuWorldPlacementCursor : GarrisonActionWorldCursor, IWorldPlacementCursorWithCaption
{
    /// <summary>
    /// Mouse cursor key switched on or off to mark whether the tile under the pointer is a valid
    /// placement.
    /// </summary>
    protected static readonly StaticString ValidPlacementMouseCursorKey = new StaticString("ValidPlacementPosition");

    protected WorldArea worldArea;
    private IWorldPositionSimulationEvaluatorService worldPositionSimulationEvaluatorService;
	private List<short> regionsToRefresh;

	public GarrisonActionMigrateKaijuWorldPlacementCursor()
	{
		base.IsAbleToBackOnLeftClick = false;
        base.AllowSelection = false;
        base.IsStatic = true;
        // Layer mask holding only the placement layer bit; for example, layer index 8 gives 1 << 8
        // = 256.
        LayerMask = 1 << UnityEngine.LayerMask.NameToLayer(WorldPlacementCursor.LayerName);
        regionsToRefresh = new List<short>();
	}

    protected StaticString KaijuTypeDefinitionName { get; set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IGameEntityRepositoryService GameEntityRepositoryService { get; private set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IPlayerControllerRepositoryService PlayerControllerRepositoryService { get; private set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IResourceRendererService ResourceRendererService { get; private set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IWorldPositionningService WorldPositionningService { get; private set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IWorldEntityMappingService WorldEntityMappingService { get; private set; }

    protected WorldPosition LastHighlightedWorldPosition { get; set; }

    public GameObject MigrateKaijuCursor { get; private set; }

    protected WorldPath TemporaryWorldPath { get; set; }

    protected WorldPath WorldPath { get; set; }

    protected DepartmentOfTheInterior DepartmentOfTheInterior { get; set; }

    string IWorldPlacementCursorWithCaption.CaptionText { get { return "%GarrisonMigrateKaijuCursorCaption"; } }

	/// <summary>
	/// Runs after GarrisonActionWorldCursor has picked the Garrison. Here the GarrisonAction is
	/// taken from the first parameter of that type, and if none is found the cursor goes back.
	/// </summary>
	protected override void OnCursorActivate(params object[] parameters)
	{
		base.OnCursorActivate(parameters);
		if (parameters != null)
		{
		    this.GarrisonAction = (parameters.FirstOrDefault(iterator => iterator is GarrisonAction) as GarrisonAction);
		}
		if (this.GarrisonAction == null)
		{
		    this.Back();
		    return;
		}

	    // Subscribed before the ghost is built; OnCursorDeactivate removes the handler, so an
	    // early return below still leaves the subscription balanced.
	    WorldCursor.HighlightedWorldPositionChange += WorldCursor_HighlightedWorldPositionChange;

		// The ghost is built once and reused while it exists; game unload or deactivation destroys
		// it.
		if (this.MigrateKaijuCursor == null)
		{
		    GarrisonAction_MigrateKaiju unitMigrateAction = this.GarrisonAction as GarrisonAction_MigrateKaiju;
		    Diagnostics.Assert(unitMigrateAction != null);

		    // The kaiju type name is resolved from the garrison; an empty name logs an error and
		    // leaves the cursor with no ghost.
		    this.KaijuTypeDefinitionName = unitMigrateAction.GetKaijuTypeDefinitionName(base.Garrison);
		    if (string.IsNullOrEmpty(this.KaijuTypeDefinitionName))
		    {
		        Diagnostics.LogError("Kaiju Type definition name is empty");
		        return;
		    }
    
		    // These context values select which object the mapping service produces for
		    // PlacementCursor.Ghost.
		    InterpreterContext context = new InterpreterContext(null);
		    context.Register("PlacementCursorClass", this.GetType().ToString());
		    context.Register("Type", "KaijuGhost");
		    context.Register("KaijuTypeDefinitionName", this.KaijuTypeDefinitionName);
		    GameObject original = this.WorldEntityMappingService.Instantiate(null, "PlacementCursor.Ghost", context);
		    if (original != null)
		    {
                // Clones the mapped object, then destroys the one the mapping service returned;
                // the clone stays inactive until a tile is highlighted.
                this.MigrateKaijuCursor = UnityEngine.Object.Instantiate(original);
		        if (this.MigrateKaijuCursor != null)
		        {
		            this.MigrateKaijuCursor.SetActive(false);
		        }
		        UnityEngine.Object.Destroy(original);
		    }
		}
	}

	protected override void OnCursorDeactivate()
	{
        // Unsubscribes and destroys the ghost before the base clears Garrison and GarrisonAction.
        WorldCursor.HighlightedWorldPositionChange -= WorldCursor_HighlightedWorldPositionChange;

		if (this.MigrateKaijuCursor != null)
		{
            UnityEngine.Object.DestroyImmediate(this.MigrateKaijuCursor);
		    this.MigrateKaijuCursor = null;
		}
		base.OnCursorDeactivate();
	}

	protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
		switch (mouseButton)
		{
		 case MouseButton.Left:
		        // Validate checks the tile itself; the cursor closes after any left click, valid
		        // or not.
		        this.Validate();
				this.Back();
				break;
		}
	}


    protected void WorldCursor_HighlightedWorldPositionChange(object sender, HighlightedWorldPositionChangeEventArgs e)
    {
        bool acceptMigrate = false;
        // Invalid positions are ignored, which leaves the mouse cursor state and the ghost as they
        // were.
        if (!e.WorldPosition.IsValid)
        {
            return;
        }
        acceptMigrate = this.AcceptMigratePosition(e.WorldPosition);

        SetMouseCursorKeyStatus(ValidPlacementMouseCursorKey, acceptMigrate);

        if (this.MigrateKaijuCursor != null)
        {
            // The ghost is reparented to the patch under the highlighted tile; if there is no
            // patch, the ghost is left untouched.
            WorldPatch worldPatch = this.GlobalPositionningService.GetWorldPatch(WorldCursor.HighlightedWorldPosition);
            if (worldPatch == null)
            {
                return;
            }
           
            bool show = true;
            if (this.VisibilityService != null)
            {
                // Without a visibility service the ghost is always shown; otherwise it appears
                // only over tiles the active empire has explored.
                show = this.VisibilityService.IsWorldPositionExploredFor(e.WorldPosition, this.PlayerControllerRepositoryService.ActivePlayerController.Empire as Empire);
            }
            this.MigrateKaijuCursor.SetActive(show);
            this.MigrateKaijuCursor.transform.parent = worldPatch.RootedTransform;
            
            this.MigrateKaijuCursor.transform.position = this.GlobalPositionningService.Get3DPosition(WorldCursor.HighlightedWorldPosition);

            UnityEngine.Renderer[] renderers = this.MigrateKaijuCursor.GetComponentsInChildren<UnityEngine.Renderer>();
            // Renderer.materials returns per-renderer material instances, so copying a preset tint
            // into _TintColor changes only this ghost. It uses _TintColor0 for an accepted tile
            // and _TintColor1 for a rejected one; materials that lack the preset keep their
            // current tint.
            for (int index = 0; index < renderers.Length; ++index)
            {
	            if(acceptMigrate)
	            {
					for (int i = 0; i < renderers[index].materials.Length; ++i)
					{
						if (renderers[index].materials[i].HasProperty("_TintColor0"))
						{
							Color color = renderers[index].materials[i].GetColor("_TintColor0");
							renderers[index].materials[i].SetColor("_TintColor", color);
						}
					}
				}
				else
				{
					for (int i = 0; i < renderers[index].materials.Length; ++i)
					{
						if (renderers[index].materials[i].HasProperty("_TintColor1"))
						{
							Color color = renderers[index].materials[i].GetColor("_TintColor1");
							renderers[index].materials[i].SetColor("_TintColor", color);
						}
					}
				}
            }           
        }
    }

    /// <summary>
    /// Game services are fetched on load. On unload they are cleared, along with the ghost, both
    /// paths and the garrison.
    /// </summary>
    protected override void GameChange(Cyrotor.Unity.Game.IGame game)
    {
        base.GameChange(game);
        if (game != null)
        {
            this.WorldPositionningService = game.Services.GetService<IWorldPositionningService>();
            this.GameEntityRepositoryService = game.Services.GetService<IGameEntityRepositoryService>();
            this.PlayerControllerRepositoryService = game.Services.GetService<IPlayerControllerRepositoryService>();
            this.worldPositionSimulationEvaluatorService = game.Services.GetService<IWorldPositionSimulationEvaluatorService>();
        }
        else
        {
            this.WorldPositionningService = null;
            this.GameEntityRepositoryService = null;
            this.PlayerControllerRepositoryService = null;
            this.worldPositionSimulationEvaluatorService = null;

            if (this.MigrateKaijuCursor != null)
            {
                UnityEngine.Object.DestroyImmediate(this.MigrateKaijuCursor);
                this.MigrateKaijuCursor = null;
            }
            this.TemporaryWorldPath = null;
            this.WorldPath = null;
            this.Garrison = null;
        }
    }

    protected override void WorldViewTechniqueChange(WorldViewTechnique technique)
    {
        base.WorldViewTechniqueChange(technique);
        if (technique != null)
        {
            // The mapping service that builds the ghost comes from the view technique.
            this.WorldEntityMappingService = technique.GetService<IWorldEntityMappingService>();
        }
        else
        {
            this.WorldEntityMappingService = null;
        }
    }

    protected virtual void Validate()
    {
        IAudioEventService service = Services.GetService<IAudioEventService>();
        Diagnostics.Assert(service != null);

        // Re-checks the currently highlighted tile instead of relying on the last highlight event.
        bool acceptMigrate = this.AcceptMigratePosition(WorldCursor.HighlightedWorldPosition);

        // Only a kaiju garrison whose kaiju has a major empire is relocated, and the action name
        // is passed with the request.
        if (acceptMigrate && this.Garrison is KaijuGarrison)
        {
            KaijuGarrison kaijuGarrison = this.Garrison as KaijuGarrison;
            Kaiju kaiju = kaijuGarrison.Kaiju;
            if (kaiju.MajorEmpire != null)
            {
                kaiju.MajorEmpire.RelocateKaiju(kaiju, WorldCursor.HighlightedWorldPosition, this.GarrisonAction.Name);
	        }
        }
    }

    /// <summary>
    /// The garrison's kaiju may settle on the position, which the active player has explored.
    /// </summary>
    private bool AcceptMigratePosition(WorldPosition position)
    {
        // A garrison that is not a kaiju garrison passes a null kaiju to the settle check.
        KaijuGarrison kaijuGarrison = this.Garrison as KaijuGarrison;
        return KaijuCouncil.IsPositionValidForSettleKaiju(position, (kaijuGarrison == null) ? null : kaijuGarrison.Kaiju) && this.VisibilityService.IsWorldPositionExploredFor(position, this.PlayerControllerRepositoryService.ActivePlayerController.Empire as Empire);
    }
}
