/*
 * Provides a placement cursor for settling a kaiju army on a hovered tile. Activation takes the
 * army action from the parameters, creates a temporary path, subscribes to the army's path and
 * position events and to the world cursor's highlight event, and builds a ghost model for the
 * kaiju type. Each highlight change checks the tile with KaijuCouncil, updates the mouse cursor
 * key, regenerates the previewed path, and moves and tints the ghost. A left click confirms
 * through ValidatePath, which posts a go-to-and-settle order or a mode-change order, and then the
 * cursor leaves. Services arrive through GameChange and WorldViewTechniqueChange, and deactivation
 * unsubscribes the events and removes the ghost and the rendered paths.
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
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.View;
using UnityEngine;

public class ArmyActionSettleKaijuWorldPlacementCursor : ArmyActionWorldCursor, IWorldPlacementCursorWithCaption
{
    protected static readonly StaticString ValidPlacementMouseCursorKey = "ValidPlacementPosition";

    protected WorldArea worldArea;

    private IWorldPositionSimulationEvaluatorService worldPositionSimulationEvaluatorService;
    private List<short> regionsToRefresh;

    string IWorldPlacementCursorWithCaption.CaptionText
    {
        get
        {
            return "%ArmySettleKaijuCursorCaption";
        }
    }

    /// <summary>
    /// Filled from the action when the ghost is built, and sent with go-to-and-settle orders.
    /// </summary>
    protected StaticString KaijuTypeDefinitionName { get; set; }

    /// <summary>
    /// Standalone ghost copy shown on explored hovered tiles; it is null after deactivation or game
    /// loss.
    /// </summary>
    public GameObject SettleKaijuCursor
    {
        get;
        private set;
    }

    [Ancillary]
    protected IGameEntityRepositoryService GameEntityRepositoryService
    {
        get;
        private set;
    }

    [Ancillary]
    protected IPathfindingService PathfindingService
    {
        get;
        private set;
    }

    [Ancillary]
    protected IPathRendererService PathRendererService
    {
        get;
        private set;
    }

    [Ancillary]
    protected IPlayerControllerRepositoryService PlayerControllerRepositoryService
    {
        get;
        private set;
    }

    [Ancillary]
    protected IResourceRendererService ResourceRendererService
    {
        get;
        private set;
    }

    [Ancillary]
    protected IWorldPositionningService WorldPositionningService
    {
        get;
        private set;
    }

    [Ancillary]
    protected IWorldEntityMappingService WorldEntityMappingService
    {
        get;
        private set;
    }

    /// <summary>
    /// Tile the preview path was last generated for; it is reset to Invalid after a confirmation.
    /// </summary>
    protected WorldPosition LastHighlightedWorldPosition
    {
        get;
        set;
    }

    /// <summary>
    /// Preview path from the army to the hovered tile; it is null after deactivation or game
    /// change.
    /// </summary>
    protected WorldPath TemporaryWorldPath
    {
        get;
        set;
    }

    /// <summary>
    /// The army's own path as last reported by its WorldPathChange event, rendered alongside the
    /// preview.
    /// </summary>
    protected WorldPath WorldPath
    {
        get;
        set;
    }

    protected DepartmentOfTheInterior DepartmentOfTheInterior
    {
        get;
        set;
    }

    public ArmyActionSettleKaijuWorldPlacementCursor()
    {
        this.IsAbleToBackOnLeftClick = false;
        base.AllowSelection = false;
        base.IsStatic = true;
        base.LayerMask = 1 << LayerMask.NameToLayer(WorldPlacementCursor.LayerName);
        this.regionsToRefresh = new List<short>();
    }

    protected override void OnCursorActivate(params object[] parameters)
    {
        base.OnCursorActivate(parameters);
        if (parameters != null)
        {
            // The first parameter that is any ArmyAction is taken; with none, Back is called
            // below.
            this.ArmyAction = parameters.FirstOrDefault((object iterator) => iterator is ArmyAction) as ArmyAction;
        }
        if (this.ArmyAction == null)
        {
            this.Back();
            return;
        }
        // Created before GeneratePath, which builds into it.
        this.TemporaryWorldPath = new WorldPath();
        this.GeneratePath();
        // These subscriptions are undone in OnCursorDeactivate; removing them with a new delegate
        // works because delegate equality compares target and method.
        this.Army.WorldPathChange += new EventHandler<ArmyWorldPathChangeEventArgs>(this.Army_WorldPathChange);
        this.Army.WorldPositionChange += new EventHandler<ArmyWorldPositionChangeEventArgs>(this.Army_WorldPositionChange);
        WorldCursor.HighlightedWorldPositionChange += new EventHandler<HighlightedWorldPositionChangeEventArgs>(this.WorldCursor_HighlightedWorldPositionChange);
        if (this.SettleKaijuCursor == null)
        {
            ArmyAction_SettleKaiju armyActionSettleKaiju = this.ArmyAction as ArmyAction_SettleKaiju;
            // The cast is asserted, so this cursor expects an ArmyAction_SettleKaiju.
            Diagnostics.Assert(armyActionSettleKaiju != null);
            this.KaijuTypeDefinitionName = armyActionSettleKaiju.GetKaijuTypeDefinitionName(this.Army);
            if (string.IsNullOrEmpty(this.KaijuTypeDefinitionName))
            {
                Diagnostics.LogError("Kaiju Type definition name is empty");
            }
            else
            {
                InterpreterContext interpreterContext = new InterpreterContext(null);
                // These three variables are registered for the mapping lookup of the ghost entry.
                interpreterContext.Register("PlacementCursorClass", base.GetType().ToString());
                interpreterContext.Register("Type", "KaijuGhost");
                interpreterContext.Register("KaijuTypeDefinitionName", this.KaijuTypeDefinitionName);
                GameObject gameObject = this.WorldEntityMappingService.Instantiate(null, "PlacementCursor.Ghost", interpreterContext);
                if (gameObject != null)
                {
                    // The mapped object is cloned and the original destroyed, so the cursor owns a
                    // single standalone ghost, and the clone stays hidden until a highlight change
                    // decides.
                    this.SettleKaijuCursor = UnityEngine.Object.Instantiate<GameObject>(gameObject);
                    if (this.SettleKaijuCursor != null)
                    {
                        this.SettleKaijuCursor.SetActive(false);
                    }
                    UnityEngine.Object.Destroy(gameObject);
                }
            }
        }
    }

    protected override void OnCursorDeactivate()
    {
        // Unsubscribing the highlight event first stops the handler from touching the ghost or the
        // paths while they are torn down.
        WorldCursor.HighlightedWorldPositionChange -= new EventHandler<HighlightedWorldPositionChangeEventArgs>(this.WorldCursor_HighlightedWorldPositionChange);
        if (this.SettleKaijuCursor != null)
        {
            // DestroyImmediate removes the ghost within this call rather than at the end of the
            // frame.
            UnityEngine.Object.DestroyImmediate(this.SettleKaijuCursor);
            this.SettleKaijuCursor = null;
        }
        if (this.PathRendererService != null)
        {
            if (this.TemporaryWorldPath != null)
            {
                this.PathRendererService.RemovePath(this.TemporaryWorldPath);
                this.TemporaryWorldPath = null;
            }
            if (this.WorldPath != null)
            {
                this.PathRendererService.RemovePath(this.WorldPath);
                this.WorldPath = null;
            }
        }
        if (this.Army != null)
        {
            this.Army.WorldPathChange -= new EventHandler<ArmyWorldPathChangeEventArgs>(this.Army_WorldPathChange);
            this.Army.WorldPositionChange -= new EventHandler<ArmyWorldPositionChangeEventArgs>(this.Army_WorldPositionChange);
        }
        // The base deactivation runs last, after this cursor's own teardown.
        base.OnCursorDeactivate();
    }

    protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
    {
        base.OnCursorClick(mouseButton, cursorTargets);
        if (mouseButton != MouseButton.Left)
        {
            return;
        }
        // A click is ignored while a preview exists and the hovered tile is neither the army's
        // tile nor the preview's destination, that is, while the preview does not yet match the
        // hover.
        if (this.TemporaryWorldPath != null && this.Army.WorldPosition != WorldCursor.HighlightedWorldPosition && this.TemporaryWorldPath.Destination != WorldCursor.HighlightedWorldPosition)
        {
            return;
        }
        this.ValidatePath();
        this.Back();
    }

    protected void WorldCursor_HighlightedWorldPositionChange(object sender, HighlightedWorldPositionChangeEventArgs e)
    {
        // An invalid hover clears the preview and hides the ghost.
        if (!e.WorldPosition.IsValid)
        {
            this.InvalidPath(true);
            return;
        }
        bool isValidPosition = this.AcceptSettleKaijuPosition(e.WorldPosition);
        // The mouse cursor key shows whether the tile accepts settling.
        this.SetMouseCursorKeyStatus(ArmyActionSettleKaijuWorldPlacementCursor.ValidPlacementMouseCursorKey, isValidPosition);
        this.GeneratePath();
        if (this.SettleKaijuCursor != null)
        {
            WorldPatch worldPatch = GlobalPositionningService.GetWorldPatch(WorldCursor.HighlightedWorldPosition);
            if (worldPatch == null)
            {
                return;
            }
            bool isExplored = false;
            if (this.VisibilityService != null)
            {
                // The ghost shows only on tiles explored by the active player's empire; without a
                // visibility service it stays hidden.
                isExplored = this.VisibilityService.IsWorldPositionExploredFor(e.WorldPosition, this.PlayerControllerRepositoryService.ActivePlayerController.Empire as Empire);
            }
            this.SettleKaijuCursor.SetActive(isExplored);
            this.SettleKaijuCursor.transform.parent = worldPatch.RootedTransform;
            this.SettleKaijuCursor.transform.position = GlobalPositionningService.Get3DPosition(WorldCursor.HighlightedWorldPosition);
            // Renderer.materials returns per-renderer instances, so the tint changes only this
            // ghost. Each material that has the source property copies _TintColor0 when the tile
            // is valid, or _TintColor1 when it is not, into _TintColor; materials without that
            // property keep their tint.
            Renderer[] componentsInChildren = this.SettleKaijuCursor.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (isValidPosition)
                {
                    for (int j = 0; j < componentsInChildren[i].materials.Length; j++)
                    {
                        if (componentsInChildren[i].materials[j].HasProperty("_TintColor0"))
                        {
                            Color color = componentsInChildren[i].materials[j].GetColor("_TintColor0");
                            componentsInChildren[i].materials[j].SetColor("_TintColor", color);
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < componentsInChildren[i].materials.Length; k++)
                    {
                        if (componentsInChildren[i].materials[k].HasProperty("_TintColor1"))
                        {
                            Color color = componentsInChildren[i].materials[k].GetColor("_TintColor1");
                            componentsInChildren[i].materials[k].SetColor("_TintColor", color);
                        }
                    }
                }
            }
        }
    }

    protected override void GameChange(IGame game)
    {
        base.GameChange(game);
        if (game != null)
        {
            this.WorldPositionningService = game.Services.GetService<IWorldPositionningService>();
            this.PathfindingService = game.Services.GetService<IPathfindingService>();
            this.GameEntityRepositoryService = game.Services.GetService<IGameEntityRepositoryService>();
            this.PlayerControllerRepositoryService = game.Services.GetService<IPlayerControllerRepositoryService>();
            this.worldPositionSimulationEvaluatorService = game.Services.GetService<IWorldPositionSimulationEvaluatorService>();
        }
        else
        {
            // Without a game every service is dropped, and the ghost, the paths and the army are
            // released.
            this.WorldPositionningService = null;
            this.PathfindingService = null;
            this.GameEntityRepositoryService = null;
            this.PlayerControllerRepositoryService = null;
            this.worldPositionSimulationEvaluatorService = null;
            if (this.SettleKaijuCursor != null)
            {
                UnityEngine.Object.DestroyImmediate(this.SettleKaijuCursor);
                this.SettleKaijuCursor = null;
            }
            this.TemporaryWorldPath = null;
            this.WorldPath = null;
            this.Army = null;
        }
    }

    protected override void WorldViewTechniqueChange(WorldViewTechnique technique)
    {
        base.WorldViewTechniqueChange(technique);
        if (technique != null)
        {
            this.WorldEntityMappingService = technique.GetService<IWorldEntityMappingService>();
            this.PathRendererService = technique.GetService<IPathRendererService>();
        }
        else
        {
            // Losing the view drops both view services.
            this.WorldEntityMappingService = null;
            this.PathRendererService = null;
        }
    }

    protected override void ShowTooltip(WorldPosition worldPosition)
    {
        // While the ghost is visible, a dedicated tooltip replaces the base one.
        if (this.SettleKaijuCursor != null && this.SettleKaijuCursor.activeSelf)
        {
            this.guiTooltipService.ShowTooltip("SettleKaijuCursor", string.Empty, worldPosition, 0f, false);
        }
        else
        {
            base.ShowTooltip(worldPosition);
        }
    }

    /// <summary>
    /// Posts the settle order for the hovered tile. A valid tile with a preview longer than one
    /// posts a go-to-and-settle order carrying the path and the kaiju type, and a valid tile with a
    /// shorter or empty preview posts a mode change for a KaijuArmy. An invalid tile posts nothing.
    /// </summary>
    protected virtual void ValidatePath()
    {
        IAudioEventService audioEventService = Services.GetService<IAudioEventService>();
        Diagnostics.Assert(audioEventService != null);
        bool isValidPosition = this.AcceptSettleKaijuPosition(WorldCursor.HighlightedWorldPosition);
        if (this.TemporaryWorldPath != null)
        {
            if (this.TemporaryWorldPath.Length > 1 && isValidPosition)
            {
                OrderGoToAndSettleKaiju order = new OrderGoToAndSettleKaiju(this.Army.Empire.Index, this.Army.GUID, this.ArmyAction.Name, this.TemporaryWorldPath, this.KaijuTypeDefinitionName);
                this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order);
            }
            else if (isValidPosition && this.Army is KaijuArmy)
            {
                KaijuArmy kaijuArmy = this.Army as KaijuArmy;
                OrderKaijuChangeMode order = new OrderKaijuChangeMode(kaijuArmy.Kaiju, true, false, true);
                this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order);
            }
            // The preview is removed and the last highlight reset whether or not an order was
            // posted.
            this.PathRendererService.RemovePath(this.TemporaryWorldPath);
            this.LastHighlightedWorldPosition = WorldPosition.Invalid;
        }
        else if (isValidPosition && this.Army is KaijuArmy)
        {
            // Without a preview path, only the in-place mode change can be posted.
            KaijuArmy kaijuArmy = this.Army as KaijuArmy;
            OrderKaijuChangeMode order = new OrderKaijuChangeMode(kaijuArmy.Kaiju, true, false, true);
            this.PlayerControllerRepositoryService.ActivePlayerController.PostOrder(order);
        }
    }

    private void Army_WorldPathChange(object sender, ArmyWorldPathChangeEventArgs e)
    {
        // The path rendered earlier is removed before the army's new path replaces it.
        if (this.WorldPath != null)
        {
            this.PathRendererService.RemovePath(this.WorldPath);
        }
        this.WorldPath = this.Army.WorldPath;
        // The army's real path is rebuilt with no turn limit (int.MaxValue) and ignoring armies,
        // then rendered from the current position.
        this.WorldPath.Rebuild(this.Army.WorldPosition, this.Army, this.Army.GetPropertyValue(SimulationProperties.MovementRatio), int.MaxValue, PathfindingFlags.IgnoreArmies, false);
        this.PathRendererService.RenderPath(this.WorldPath, this.Army.WorldPosition);
    }

    private void Army_WorldPositionChange(object sender, ArmyWorldPositionChangeEventArgs e)
    {
        // While a preview exists it is regenerated from the army's new tile, which also re-renders
        // it; otherwise only the real path's current position is refreshed.
        if (this.TemporaryWorldPath != null)
        {
            this.GeneratePath();
            return;
        }
        if (this.WorldPath != null)
        {
            this.PathRendererService.RefreshCurrentPosition(this.WorldPath, this.Army.WorldPosition);
        }
    }

    private void GeneratePath()
    {
        this.LastHighlightedWorldPosition = WorldCursor.HighlightedWorldPosition;
        // When the army stands on the hovered tile, the preview is cleared but the ghost stays
        // visible.
        if (this.Army.WorldPosition == this.LastHighlightedWorldPosition)
        {
            this.InvalidPath(false);
            return;
        }
        Diagnostics.Assert(this.PathfindingService != null);
        Diagnostics.Assert(this.Army != null);
        // The search ignores armies, so occupied tiles do not block the preview.
        PathfindingResult pathfindingResult = this.PathfindingService.FindPath(this.Army, this.Army.WorldPosition, this.LastHighlightedWorldPosition, PathfindingManager.RequestMode.Default, null, PathfindingFlags.IgnoreArmies, null);
        if (pathfindingResult == null)
        {
            Diagnostics.Log("Cannot find a path from ({0}) to ({1}).", new object[]{ this.Army.WorldPosition, WorldCursor.HighlightedWorldPosition });
            // When no path is found, the old preview is removed and emptied.
            if (this.TemporaryWorldPath != null)
            {
                this.PathRendererService.RemovePath(this.TemporaryWorldPath);
                this.TemporaryWorldPath.Clear();
            }
        }
        else
        {
            foreach (IGameEntityWithWorldPosition current in this.GameEntityRepositoryService.GetEntitiesAtWorldPositionAsEnumerable(this.LastHighlightedWorldPosition))
            {
                Army army = current as Army;
                if (army != null && army.Empire != this.Army.Empire)
                {
                    break;
                }
            }
            // The preview is built with no turn limit and rendered from the army's tile.
            this.TemporaryWorldPath.Build(pathfindingResult, this.Army.GetPropertyValue(SimulationProperties.MovementRatio), int.MaxValue, false);
            this.PathRendererService.RenderPath(this.TemporaryWorldPath, this.Army.WorldPosition);
        }
    }

    /// <summary>
    /// Clears the preview and, by default, hides the ghost; the highlight handler's invalid case
    /// passes true and GeneratePath passes false.
    /// </summary>
    private void InvalidPath(bool hideCursor = true)
    {
        this.PathRendererService.RemovePath(this.TemporaryWorldPath);
        this.TemporaryWorldPath.Clear();
        if (hideCursor && this.SettleKaijuCursor != null)
        {
            this.SettleKaijuCursor.SetActive(false);
        }
    }

    /// <summary>
    /// True only for a KaijuArmy with a kaiju whose tile KaijuCouncil accepts; any other army gives
    /// false.
    /// </summary>
    private bool AcceptSettleKaijuPosition(WorldPosition position)
    {
        Kaiju kaiju = null;
        KaijuArmy kaijuArmy = null;
        if (this.Army is KaijuArmy)
        {
            kaijuArmy = (this.Army as KaijuArmy);
            if (kaijuArmy != null)
            {
                kaiju = kaijuArmy.Kaiju;
            }
        }
        return kaijuArmy != null && kaiju != null && KaijuCouncil.IsPositionValidForSettleKaiju(position, kaiju);
    }
}
