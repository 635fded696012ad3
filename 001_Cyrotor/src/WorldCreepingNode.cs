/*
 * Shows a creeping node on the world map. It places its transform from the node's row and column
 * and instantiates a prefab picked through the entity mapping service, using a construction
 * variant until the node has been upgraded at least once. It also switches two 2D icons between
 * the charging and dismantling states. Ignite binds the entity and services, subscribes to upgrade
 * and dismantle events, then positions the node and builds its visuals. An upgrade rebuilds the
 * visuals only when the mapping returns a different prefab, and Release unsubscribes and tears
 * everything down before the base release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Graphics.Rendering;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.World.Decal;
public class WorldCreepingNode : WorldEntity, IWorldEntityWithCulling, IWorldEntityWithInterfaceConstraintCulling
{
    #region Attributes

    /// <summary>
    /// Replaced on every rebuild; the previous instance is cleared first in
    /// DestroyCreepingNodeType.
    /// </summary>
    WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContent;
    GameObject nodeTypeObject;
    /// <summary>
    /// Remembers which prefab nodeTypeObject came from, so a rebuild can be skipped when the
    /// mapping returns the same prefab. It is always nulled together with nodeTypeObject.
    /// </summary>
    GameObject nodeTypePrefab;

    /// <summary>
    /// Optional icons; every toggle checks each one for null first.
    /// </summary>
    public WorldPatch2DViewIcon Charging2DIcon;
    public WorldPatch2DViewIcon Dismantling2DIcon;

    #endregion

    #region Properties



    public CreepingNode CreepingNode { get; private set; }

    /// <summary>
    /// Read-only here and delegated to CreepingNode, so it is only valid between Ignite and
    /// Release.
    /// </summary>
    public override WorldPosition WorldPosition
    {
        get
        {
            return this.CreepingNode.WorldPosition;
        }
    }

    protected IGlobalPositionningService GlobalPositionningService { get; private set; }

    protected IWorldEntityMappingService WorldEntityMappingService { get; private set; }

    #endregion

    #region MonoBehaviour

    public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
    {
        yield return base.Ignite(gameEntity, serviceProvider);

        this.CreepingNode = gameEntity as CreepingNode;
        if (this.CreepingNode == null)
        {
            throw new System.InvalidOperationException("The game entity is not a creeping node.");
        }

        this.GlobalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
        this.WorldEntityMappingService = serviceProvider.GetService<IWorldEntityMappingService>();

        // These subscriptions are removed in Release; without that, the node would keep calling
        // back into a released view.
        this.CreepingNode.OnUpgradeComplete += this.OnUpgradeComplete;
        
        this.CreepingNode.DismantleStatusChanged += this.OnDismantlingStatusChanged;
        
        // Positioning runs first so the prefab is parented under an already placed transform and
        // the appear effect reads the final transform.position.y.
        UpdateNodePosition();
        CreateOrRegenerateNodeTypeIFN();
    }

    public override void Release()
    {
        // Nulling CreepingNode after unsubscribing makes a repeated Release skip this block.
        if (this.CreepingNode != null)
        {
            this.CreepingNode.OnUpgradeComplete -= this.OnUpgradeComplete;
            this.CreepingNode.DismantleStatusChanged -= this.OnDismantlingStatusChanged;
            this.CreepingNode = null;
        }

        if (this.worldEntityHelperContent != null)
        {
            this.worldEntityHelperContent.LaunchAnimationGOTEffectIFN(1f, true, transform.position.y);
            this.worldEntityHelperContent.Clear();
        }

        this.GlobalPositionningService = null;
        this.WorldEntityMappingService = null;

        // Nulling the prefab along with the object means a later rebuild will not treat the
        // destroyed instance as current.
        if (this.nodeTypeObject != null)
        {
            GameObject.DestroyImmediate(this.nodeTypeObject);
            this.nodeTypeObject = null;
            this.nodeTypePrefab = null;
        }

        // Clears the tooltip fields on an attached CursorTarget, if there is one.
        CursorTarget cursorTarget = GetComponent<CursorTarget>();

        if (cursorTarget != null)
        {
            cursorTarget.EditableTooltipClass = string.Empty;
            cursorTarget.EditableTooltipContent = string.Empty;
            cursorTarget.EditableTooltipContext = null;
        }

        base.Release();
    }

    #endregion
    #region Private and protected methods

    /// <summary>
    /// Reparents to the patch at the node's position, converts row and column to an absolute 2D
    /// position and subtracts the patch origin to get local x and z. Altitude comes from the
    /// absolute position; for example, absolute x 12, z 5 with a patch at x 10, z 0 gives a local
    /// position of (2, altitude, 5).
    /// </summary>
    private void UpdateNodePosition()
    {      
        WorldPatch parent = this.GlobalPositionningService.GetWorldPatch(this.WorldPosition);
        transform.parent = parent.RootedTransform;

        var absWorldPosition =AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)this.CreepingNode.WorldPosition.Row, (int)this.CreepingNode.WorldPosition.Column);
        var pos = absWorldPosition - parent.AbsoluteWorldPosition2D; // relative position in worldPosition
        float altitude = GlobalPositionningService.GetAltitudeFromAbsoluteWorldPosition(absWorldPosition);

        var rel3DPos = new Vector3(pos.x, altitude, pos.z);
        transform.localPosition = rel3DPos;
    }

    protected void CreateOrRegenerateNodeTypeIFN()
    {
        GameObject newNodeTypePrefab = null;

        // The registered name and mapping type are handed to the mapping service's prefab lookup
        // below.
        InterpreterContext interpreterContext = new InterpreterContext(null);

        interpreterContext.Register("ConstructibleElementName", this.CreepingNode.NodeDefinition.Name);
        interpreterContext.Register("MappingType", this.CreepingNode.NodeDefinition.MappingName);

        string mappingName = "CreepingNode";
        // A TimesUpgraded value of 0 selects "CreepingNodeConstruction"; any other value keeps
        // "CreepingNode".
        if(this.CreepingNode.GetPropertyValue(SimulationProperties.CreepingNodeTimesUpgraded) == 0)
        {
            mappingName = "CreepingNodeConstruction";
        }

        newNodeTypePrefab = WorldEntityMappingService.GetPrefab(this.CreepingNode, mappingName, interpreterContext);
        Diagnostics.Assert(newNodeTypePrefab != null);

        // Same prefab as before: nothing is rebuilt, including the helper content and the icons.
        if (newNodeTypePrefab == this.nodeTypePrefab)
        {
            return;
        }

        if (this.nodeTypePrefab != null)
        {
            // Plays the disappear effect, clears the helper content and nulls both fields, as the
            // asserts check.
            DestroyCreepingNodeType();

            Diagnostics.Assert(this.nodeTypeObject == null);
            Diagnostics.Assert(this.nodeTypePrefab == null);
        }

        this.nodeTypePrefab = newNodeTypePrefab;
        this.nodeTypeObject = GameObject.Instantiate(this.nodeTypePrefab) as GameObject;
        Diagnostics.Assert(this.nodeTypeObject != null);

        // Reads the asset name the mapping service recorded for its last lookup, which is the
        // GetPrefab call above.
        this.nodeTypeObject.name = WorldEntityMappingService.LastInstanciedObjectAssetName();
        this.nodeTypeObject.transform.parent = transform;
        this.nodeTypeObject.transform.localPosition = Vector3.zero;

        // The icons reflect whether a dismantling army GUID is valid at rebuild time;
        // OnDismantlingStatusChanged keeps them in step afterwards.
        if (this.Charging2DIcon != null)
        {
            this.Charging2DIcon.enabled = !this.CreepingNode.DismantlingArmyGUID.IsValid;
        }
   
        if (this.Dismantling2DIcon != null)
        {
            this.Dismantling2DIcon.enabled = this.CreepingNode.DismantlingArmyGUID.IsValid;
        }


        this.worldEntityHelperContent = new WorldEntityHelper.WorldEntityHelperContent();

        string instanciateIdName = this.name;
        WorldEntityHelper.CombinesMeshOrInstanciateIFP(instanciateIdName,
                                                       this, 
                                                       this.WorldPosition, 
                                                       1,
                                                       PrimitiveLayerMask.WorldConstruction,
                                                       PrimitiveLayerMask.WorldConstructionFx,
                                                       this.worldEntityHelperContent);

        WorldEntityHelper.AddCircularProtection(this, this.CreepingNode.WorldPosition, 0.5f, this.worldEntityHelperContent);
        
        this.worldEntityHelperContent.LaunchAnimationGOTEffectIFN(3f, false, transform.position.y);
    }

    /// <summary>
    /// Repeats the visual teardown from Release but leaves the event subscriptions and services in
    /// place, so the node can be rebuilt.
    /// </summary>
    protected virtual void DestroyCreepingNodeType()
    {
       if (this.worldEntityHelperContent != null)
        {
            this.worldEntityHelperContent.LaunchAnimationGOTEffectIFN(1f, true, transform.position.y);
            this.worldEntityHelperContent.Clear();
        }

        if (this.nodeTypeObject != null)
        {
            GameObject.DestroyImmediate(this.nodeTypeObject);
            this.nodeTypeObject = null;
            this.nodeTypePrefab = null;
        }

        var cursorTarget = GetComponent<CursorTarget>();
        if (cursorTarget != null)
        {
            cursorTarget.EditableTooltipClass = string.Empty;
            cursorTarget.EditableTooltipContent = string.Empty;
            cursorTarget.EditableTooltipContext = null;
        }
    }

    #endregion

    #region Events handlers

    private void OnUpgradeComplete(object sender, EventArgs e)
    {
        CreateOrRegenerateNodeTypeIFN();
    }

    /// <summary>
    /// True shows the dismantling icon and hides the charging one; false does the reverse.
    /// </summary>
    private void OnDismantlingStatusChanged(bool isDismantling)
    {
        if (this.Charging2DIcon != null)
        {
            this.Charging2DIcon.enabled = !isDismantling;
        }

        if (this.Dismantling2DIcon != null)
        {
            this.Dismantling2DIcon.enabled = isDismantling;
        }
    }



    #endregion





    UnityEngine.Transform IWorldEntityWithCulling.Transform
    {
        get
        {
            return base.Transform;
        }
    }

    /// <summary>
    /// Half a unit above the transform's world position; for example, a foot at y = 2 gives an
    /// anchor at y = 2.5.
    /// </summary>
    public UnityEngine.Vector3 AnchorPosition
    {
        get
        {
            UnityEngine.Vector3 footPosition = base.transform.position;
            return footPosition + 0.5f * Vector3.up;
        }
    }

    /// <summary>
    /// Stored only; nothing in this class reads it.
    /// </summary>
    bool IWorldEntityWithCulling.Visible { get; set; }

    /// <summary>
    /// Always reports ready for culling, with no preparation step.
    /// </summary>
    bool IWorldEntityWithCulling.PrepareForCulling()
    {
        return true;
    }
}
