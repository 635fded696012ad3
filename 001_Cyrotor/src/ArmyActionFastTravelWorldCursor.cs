/*
 * Lets the player pick an exit node for a fast-travel army action on the world map. Activation
 * checks the army, its major empire's transportation agency and the action, then takes the first
 * entry node the agency returns. It places an arrow object on that entry node and one marker on
 * each distinct exit tile among the action's targets. Highlight changes aim the arrow and move a
 * hover marker to the hovered target. A left click maps that target's position back to an exit
 * node and executes the action with it, and ClearAll destroys every spawned object on activation,
 * deactivation, game loss or view loss.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.View;
using System;
using System.Collections.Generic;
using UnityEngine;
using IServiceProvider = Cyrotor.Unity.Framework.IServiceProvider;

public class ArmyActionFastTravelWorldCursor : ArmyActionWorldCursor, IWorldPlacementCursorWithCaption
{
    /// <summary>
    /// First node returned by the agency for this army; it is left out of the exit markers.
    /// </summary>
    private IFastTravelNodeGameEntity entryNode;

    private GameObject entryNodeObject;

    /// <summary>
    /// Exit nodes keyed by tile, where the first node met at a tile keeps it; null between ClearAll
    /// and the next activation.
    /// </summary>
    private Dictionary<WorldPosition, IFastTravelNodeGameEntity> exitNodesByPositions;

    /// <summary>
    /// Marker objects spawned by this cursor, destroyed in DestroyHighlights.
    /// </summary>
    private List<GameObject> exitNodesObjects;

    private GameObject highlightedCursorObject;

    /// <summary>
    /// First highlighted target from the last highlight change, or null; a click resolves its
    /// transform position to an exit node.
    /// </summary>
    private CursorTarget highlightedCursorTarget;

    /// <summary>
    /// Set from the global game's services in GameChange and overwritten by the view technique's
    /// service, so whichever change ran last supplies it.
    /// </summary>
    private IWorldEntityMappingService WorldEntityMappingService;

    private static readonly string FastTravelCaptionText = "%ArmyFastTravelCursorCaption";

    /// <summary>
    /// Mapping keys passed to WorldEntityMappingService.Instantiate for the arrow, the exit markers
    /// and the hover marker.
    /// </summary>
    private static readonly string FastTravelCursorEntryNodeMapping = "FastTravelCursor.EntryNode";

    private static readonly string FastTravelCursorExitNodeMapping = "FastTravelCursor.ExitNode";

    private static readonly string FastTravelCursorHighlightedNodeMapping = "FastTravelCursor.HighlightedNode";

    public string CaptionText
    {
        get
        {
            return ArmyActionFastTravelWorldCursor.FastTravelCaptionText;
        }
    }

    private ArmyAction_FastTravel FastTravelArmyAction
    {
        get
        {
            return this.ArmyAction as ArmyAction_FastTravel;
        }
    }

    public ArmyActionFastTravelWorldCursor()
    {
        base.AllowSelection = false;
        base.IsStatic = true;
        this.IsAbleToBackOnLeftClick = false;
        // Only the named layer's bit is set, so raycasts hit only that layer; for example, layer
        // index 8 gives 1 << 8 = 256.
        base.LayerMask = 1 << LayerMask.NameToLayer(TransferUnitWorldPlacementCursor.LayerName);
    }

    protected override void GameChange(IGame game)
    {
        base.GameChange(game);
        if (game != null)
        {
            this.WorldEntityMappingService = GameService.Game.Services.GetService<IWorldEntityMappingService>();
        }
        else
        {
            this.ClearAll();
        }
    }

    protected override void OnCursorActivate(params object[] parameters)
    {
        // Clearing first drops objects left from an earlier activation before anything is rebuilt.
        this.ClearAll();
        base.OnCursorActivate(parameters);
        // Each failed precondition below leaves through Back before any object is spawned.
        if (this.WorldEntityMappingService == null)
        {
            this.Back();
            return;
        }
        if (this.Army == null)
        {
            this.Back();
            return;
        }
        MajorEmpire empire = this.Army.Empire as MajorEmpire;
        if (empire == null)
        {
            this.Back();
            return;
        }
        DepartmentOfTransportation agency = empire.GetAgency<DepartmentOfTransportation>();
        if (agency == null)
        {
            this.Back();
            return;
        }
        if (parameters == null || parameters.Length == 0)
        {
            this.Back();
            return;
        }
        // The first parameter that is an ArmyAction_FastTravel becomes the action, and later ones
        // are ignored; with none, the null check below calls Back.
        for (int i = 0; i < (int)parameters.Length; i++)
        {
            if (parameters[i] is ArmyAction_FastTravel)
            {
                this.ArmyAction = parameters[i] as ArmyAction;
                break;
            }
        }
        if (this.FastTravelArmyAction == null)
        {
            this.Back();
            return;
        }
        // New collections are needed because ClearAll nulls them and CreateHighlights fills them.
        this.exitNodesByPositions = new Dictionary<WorldPosition, IFastTravelNodeGameEntity>();
        this.exitNodesObjects = new List<GameObject>();
        IFastTravelNodeGameEntity[] entryTravelNodesFor = agency.GetEntryTravelNodesFor(this.Army, this.FastTravelArmyAction.EntryPrerequisites);
        if ((int)entryTravelNodesFor.Length == 0)
        {
            this.Back();
            return;
        }
        // Only the first entry node is used; any others the agency returns are ignored.
        this.entryNode = entryTravelNodesFor[0];
        if (this.entryNode == null)
        {
            this.Back();
            return;
        }
        this.entryNodeObject = this.WorldEntityMappingService.Instantiate(null, ArmyActionFastTravelWorldCursor.FastTravelCursorEntryNodeMapping, null);
        if (this.entryNodeObject != null)
        {
            this.entryNodeObject.transform.position = GlobalPositionningService.Get3DPosition(this.entryNode.WorldPosition);
            this.entryNodeObject.transform.rotation = Quaternion.identity;
            WorldPatch worldPatch = GlobalPositionningService.GetWorldPatch(this.entryNode.WorldPosition);
            // worldPositionStays true keeps the world position just set while the object is
            // parented under the patch root's parent.
            this.entryNodeObject.transform.SetParent(worldPatch.RootedTransform.parent.transform, true);
            BattleArrowRenderer component = this.entryNodeObject.GetComponent<BattleArrowRenderer>();
            if (component != null)
            {
                // The arrow takes the empire's RGB but keeps the prefab's own start alpha, and it
                // stays hidden until a target is highlighted.
                Color startColor = new Color(this.Army.Empire.Color.r, this.Army.Empire.Color.g, this.Army.Empire.Color.b, component.StartColor.a);
                component.StartColor = startColor;
                component.EndColor = startColor;
                component.Hide = true;
            }
            this.entryNodeObject.SetActive(true);
        }
        this.highlightedCursorObject = this.WorldEntityMappingService.Instantiate(null, ArmyActionFastTravelWorldCursor.FastTravelCursorHighlightedNodeMapping, null);
        if (this.highlightedCursorObject != null)
        {
            // The hover marker starts inactive and only OnHighlightChanged shows it.
            this.highlightedCursorObject.SetActive(false);
        }
        this.CreateHighlights(this.FastTravelArmyAction);
    }

    protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
    {
        base.OnCursorClick(mouseButton, cursorTargets);
        if (mouseButton == MouseButton.Left)
        {
            if (this.highlightedCursorTarget != null && this.FastTravelArmyAction != null)
            {
                IPlayerControllerRepositoryService service = GameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
                if (service != null)
                {
                    PlayerController activePlayerController = service.ActivePlayerController;
                    if (activePlayerController != null)
                    {
                        // The target's 3D position is turned back into a tile, which must match a
                        // key added by CreateHighlights; otherwise nothing executes.
                        WorldPosition worldPosition = GlobalPositionningService.GetWorldPosition(this.highlightedCursorTarget.transform.position);
                        if (this.exitNodesByPositions.ContainsKey(worldPosition))
                        {
                            IFastTravelNodeGameEntity item = this.exitNodesByPositions[worldPosition];
                            if (item != null)
                            {
                                Ticket ticket = null;
                                // The chosen exit node is passed as the only action parameter, and
                                // the ticket is not used.
                                this.FastTravelArmyAction.Execute(this.Army, activePlayerController, out ticket, null, new object[] { item });
                            }
                        }
                    }
                }
                // The cursor leaves after a click on a highlighted target whether or not the
                // action ran.
                this.Back();
                return;
            }
            // The constructor sets IsAbleToBackOnLeftClick to false, so a click with nothing
            // highlighted keeps the cursor active unless the flag is changed.
            if (this.IsAbleToBackOnLeftClick)
            {
                this.Back();
            }
        }
    }

    protected override void OnCursorDeactivate()
    {
        base.OnCursorDeactivate();
        this.ClearAll();
    }

    protected override void OnHighlightChanged(CursorTarget[] cursorTargets, List<CursorTarget> highlightedCursorTarget)
    {
        base.OnHighlightChanged(cursorTargets, highlightedCursorTarget);
        this.highlightedCursorTarget = null;
        CursorTarget[] cursorTargetArray = cursorTargets;
        // Only the first target flagged Highlighted is kept.
        for (int i = 0; i < (int)cursorTargetArray.Length; i++)
        {
            CursorTarget cursorTarget = cursorTargetArray[i];
            if (cursorTarget.Highlighted)
            {
                this.highlightedCursorTarget = cursorTarget;
                break;
            }
        }
        if (this.highlightedCursorTarget != null)
        {
            if (this.entryNodeObject != null)
            {
                // The arrow points from the entry node toward the hovered target, and its renderer
                // spans the two positions.
                Vector3 vector3 = this.highlightedCursorTarget.transform.position - this.entryNodeObject.transform.position;
                this.entryNodeObject.transform.forward = vector3.normalized;
                BattleArrowRenderer component = this.entryNodeObject.GetComponent<BattleArrowRenderer>();
                if (component != null)
                {
                    component.StartPos = this.entryNodeObject.transform.position;
                    component.EndPos = this.highlightedCursorTarget.transform.position;
                    component.Hide = false;
                }
            }
            if (this.highlightedCursorObject != null)
            {
                this.highlightedCursorObject.transform.position = this.highlightedCursorTarget.transform.position;
                this.highlightedCursorObject.SetActive(true);
            }
        }
        else
        {
            if (this.entryNodeObject != null)
            {
                BattleArrowRenderer battleArrowRenderer = this.entryNodeObject.GetComponent<BattleArrowRenderer>();
                if (battleArrowRenderer != null)
                {
                    battleArrowRenderer.Hide = true;
                }
            }
            if (this.highlightedCursorObject != null)
            {
                this.highlightedCursorObject.SetActive(false);
            }
        }
    }

    protected override void WorldViewTechniqueChange(WorldViewTechnique technique)
    {
        base.WorldViewTechniqueChange(technique);
        if (technique != null)
        {
            // Replaces the service fetched in GameChange with the view technique's instance.
            this.WorldEntityMappingService = technique.GetService<IWorldEntityMappingService>();
        }
        else
        {
            this.ClearAll();
        }
    }

    /// <summary>
    /// Rebuilds the exit markers from the action's targets for this army. Entities that are not
    /// fast-travel nodes are skipped, and so are the entry node, invalid tiles and tiles already
    /// mapped; for example, two nodes on one tile give one marker mapped to the first node. Both
    /// collections must be non-null, as OnCursorActivate ensures.
    /// </summary>
    private void CreateHighlights(ArmyAction_FastTravel fastTravelAction)
    {
        this.DestroyHighlights();
        var strings = new List<StaticString>();
        var gameEntities = new List<IGameEntity>();
        fastTravelAction.FillTargets(this.Army, gameEntities, ref strings);
        for (int i = 0; i < gameEntities.Count; i++)
        {
            IFastTravelNodeGameEntity item = gameEntities[i] as IFastTravelNodeGameEntity;
            if (item != null)
            {
                if (item != this.entryNode)
                {
                    WorldPosition worldPosition = item.WorldPosition;
                    if (worldPosition.IsValid)
                    {
                        if (!this.exitNodesByPositions.ContainsKey(worldPosition))
                        {
                            GameObject gameObject = this.CreateHighlightAtPosition(worldPosition);
                            if (gameObject != null)
                            {
                                this.exitNodesObjects.Add(gameObject);
                            }
                            // The tile is mapped even when no marker object was created.
                            this.exitNodesByPositions.Add(worldPosition, item);
                        }
                    }
                }
            }
        }
    }

    private GameObject CreateHighlightAtPosition(WorldPosition worldPosition)
    {
        GameObject gameObject = this.WorldEntityMappingService.Instantiate(null, ArmyActionFastTravelWorldCursor.FastTravelCursorExitNodeMapping, null);
        if (gameObject != null)
        {
            WorldPatch worldPatch = GlobalPositionningService.GetWorldPatch(worldPosition);
            // Parenting without keeping the world position and zeroing the local transform, then
            // setting the world position, leaves the marker at the tile's 3D point under the patch
            // root.
            gameObject.transform.SetParent(worldPatch.RootedTransform, false);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localRotation = Quaternion.identity;
            Vector3 vector3 = GlobalPositionningService.Get3DPosition(worldPosition);
            gameObject.transform.position = vector3;
        }
        return gameObject;
    }

    private void DestroyHighlights()
    {
        // The null checks cover calls made after ClearAll has nulled the collections.
        if (this.exitNodesObjects != null)
        {
            for (int i = 0; i < this.exitNodesObjects.Count; i++)
            {
                UnityEngine.Object.Destroy(this.exitNodesObjects[i]);
            }
            this.exitNodesObjects.Clear();
        }
        if (this.exitNodesByPositions != null)
        {
            this.exitNodesByPositions.Clear();
        }
    }

    /// <summary>
    /// DestroyHighlights runs before the collections are nulled, so their objects are destroyed
    /// rather than dropped.
    /// </summary>
    private void ClearAll()
    {
        this.DestroyHighlights();
        if (this.entryNodeObject != null)
        {
            UnityEngine.Object.Destroy(this.entryNodeObject);
            this.entryNodeObject = null;
        }
        this.exitNodesByPositions = null;
        this.exitNodesObjects = null;
        // Unity's bool conversion is false for null and for destroyed objects, so a marker that is
        // already gone is skipped.
        if (this.highlightedCursorObject)
        {
            UnityEngine.Object.Destroy(this.highlightedCursorObject);
            this.highlightedCursorObject = null;
        }
        this.highlightedCursorTarget = null;
    }
}
