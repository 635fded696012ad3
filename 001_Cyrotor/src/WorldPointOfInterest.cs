/*
 * Shows a simulation point of interest in the Unity world and keeps its visuals in step with game
 * state. Ignite gets services and subscribes to player, science, event and descriptor
 * notifications. It then places the entity on its world patch at terrain altitude and builds the
 * base mesh, a type object chosen by whether an improvement exists, an icon, an FX object and an
 * optional kaiju leech FX. The flag isBasicPointOfInterestVisible depends on a visibility
 * technology the active empire must have researched; it drives SetVisible or SetActive on each
 * layer, and layers built later read the same flag. Descriptor changes rebuild the type, icon and
 * FX, and state changes refresh the CursorTarget tooltip. Release removes the subscriptions and
 * clears the fields that OnDestroy then asserts are null.
 */
using UnityEngine;
using System.ComponentModel;
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.WorldGenerator.Generator;

public class WorldPointOfInterest : WorldEntity, IWorldEntityWithCulling, IWorldEntityWithInterfaceConstraintCulling
{
    /// <summary>
    /// Instancing cap for the base mesh. It is also the type object's cap when
    /// POITypeMaxInstancingCount is zero or less.
    /// </summary>
    public int MaxInstancingCount;

    /// <summary>
    /// -1 means use MaxInstancingCount, 0 forces plain mesh combining for the type object, and a
    /// positive value overrides the cap.
    /// </summary>
    public int POITypeMaxInstancingCount = -1;

    /// <summary>
    /// When true, the type object plays the GOT effect for GOTEffectApparitionDuration when it is
    /// created visible, and for GOTEffectVanishingDuration when it is destroyed.
    /// </summary>
    public bool POITypeAutoGOTEffect = false;
    public float GOTEffectApparitionDuration = 3.0f;
    public float GOTEffectVanishingDuration = 1.0f;

    /// <summary>
    /// Only read here, when the icon, FX and leech prefabs are chosen, and nulled in Release.
    /// </summary>
    protected InterpreterContext interpreterContext = null;

    protected GameObject pointOfInterestFxObject = null;

    /// <summary>
    /// Prefab behind the current FX object. Each regeneration compares against it so an unchanged
    /// prefab is not instantiated again.
    /// </summary>
    protected GameObject pointOfInterestFxPrefab;

    private IEventService eventService;

    /// <summary>
    /// The leech FX instance exists only while the region's kaiju carries this point's leech
    /// descriptor tag.
    /// </summary>
    private GameObject kaijuLeechFxInstance;

    /// <summary>
    /// Fetched once on first need and reused by later updates.
    /// </summary>
    private GameObject kaijuLeechFxPrefab;

    private GameObject pointOfInterestTypeObject = null;

    /// <summary>
    /// Prefab behind the current type object, used like pointOfInterestFxPrefab to skip rebuilds.
    /// </summary>
    private GameObject pointOfInterestTypePrefab;

    private GameObject pointOfInterestIconObject = null;
    /// <summary>
    /// Starts false, so everything built in Ignite starts hidden until
    /// UpdatePointOfInterestVisibility shows it.
    /// </summary>
    bool isBasicPointOfInterestVisible = false;
    /// <summary>
    /// Becomes true on the first show, so the appearance animation plays only on the first reveal.
    /// </summary>
    bool apparitionAnimationDone = false;

    /// <summary>
    /// Helper contents own the combined or instanced meshes for the base, type and icon layers. The
    /// type and icon contents are cleared by their Destroy methods.
    /// </summary>
    WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContent = null;
    WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContentPOIType = null;
    WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContentIcon = null;

    /// <summary>
    /// Science agency of the active empire, subscribed for TechnologyUnlocked. It stays null if no
    /// active player controller existed at Ignite and none has been set since.
    /// </summary>
    private DepartmentOfScience departmentOfScience;


    Vector3 IWorldEntityWithInterfaceConstraintCulling.AnchorPosition
    {
        get
        {
            // Reports a point half a unit above the pivot to interface-constraint culling.
            return transform.position + 0.5f * Vector3.up;
        }
    }
    #region IWorldEntityWithCulling


    bool IWorldEntityWithCulling.Visible { get; set; }

    /// <summary>
    /// Nothing has to be prepared, so this always reports ready.
    /// </summary>
    bool IWorldEntityWithCulling.PrepareForCulling()
    {
        return true;
    }
    #endregion
    #region IWorldEntity

    public PointOfInterest PointOfInterest { get; private set; }

    public override WorldPosition WorldPosition
    {
        get
        {
            // Reads through to the model, so it works only between Ignite setting PointOfInterest
            // and Release clearing it.
            return PointOfInterest.WorldPosition;
        }
    }
    #endregion

    public IPlayerControllerRepositoryService PlayerControllerRepositoryService { get; private set; }

    protected IGlobalPositionningService GlobalPositionningService { get; private set; }

    protected IWorldEntityMappingService WorldEntityMappingService { get; private set; }

    public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
    {
        // The base entity ignites first; the code below then reads Services.
        yield return base.Ignite(gameEntity, serviceProvider);

        this.PointOfInterest = gameEntity as PointOfInterest;
        // Only PointOfInterest game entities are accepted; any other type stops the ignition with
        // an exception.
        if (this.PointOfInterest == null)
        {
            throw new System.InvalidOperationException("The game entity is not a point of interest.");
        }

        // Setup data references.
        GlobalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
        WorldEntityMappingService = serviceProvider.GetService<IWorldEntityMappingService>();
        var gameService = Services.GetService<IGameService>();
        // The player controller repository comes from the game's own service container, not from
        // serviceProvider.
        this.PlayerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
        // Switching the active player moves the science subscription and recomputes visibility.
        // Release unsubscribes.
        this.PlayerControllerRepositoryService.ActivePlayerControllerChange += PlayerControllerRepositoryService_ActivePlayerControllerChange;
        this.eventService = Services.GetService<IEventService>();
        this.eventService.EventRaise += new System.EventHandler<EventRaiseEventArgs>(this.EventService_EventRaise);

        // Bind observers.
        if (this.PlayerControllerRepositoryService.ActivePlayerController != null)
        {
            // Without an active controller this stays null, and any point with a
            // VisibilityTechnology stays hidden until a controller change arrives.
            this.departmentOfScience = this.PlayerControllerRepositoryService.ActivePlayerController.Empire.GetAgency<DepartmentOfScience>();
            this.departmentOfScience.TechnologyUnlocked += new DepartmentOfScience.ConstructibleElementEventHandler(this.DepartmentOfScience_TechnologyUnlocked);
        }

        // Adjust locations.
        var parent = this.GlobalPositionningService.GetWorldPatch(this.WorldPosition);
        // Parenting to the patch root lets the position below be expressed as an offset from that
        // patch.
        this.transform.parent = parent.RootedTransform;

        // Row and column are turned into an absolute 2D position. The patch origin is subtracted
        // and the terrain altitude is sampled there, which sets the point on the ground in
        // patch-local space.
        var globalPosition2D = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)this.PointOfInterest.WorldPosition.Row, (int)this.PointOfInterest.WorldPosition.Column);
        var offsetFromPatch2D = globalPosition2D - parent.AbsoluteWorldPosition2D;
        var altitude = this.GlobalPositionningService.GetAltitudeFromAbsoluteWorldPosition(globalPosition2D);
        var offsetFromPatch3D = new Vector3(offsetFromPatch2D.x, altitude, offsetFromPatch2D.z);
        this.transform.localPosition = offsetFromPatch3D;

        // Descriptor changes rebuild the type, icon and FX layers; dust deposit changes only
        // refresh the tooltip.
        this.PointOfInterest.DescriptorCollectionChanged += new CollectionChangeEventHandler(this.PointOfInterest_DescriptorCollectionChanged);
        this.PointOfInterest.OnUntappedDustDepositsChange += new System.EventHandler<System.EventArgs>(this.PointOfInterest_OnUntappedDustDepositsChange);

        // The template name is the instancing id for the base mesh.
        string instanciateIdName = (string)this.PointOfInterest.PointOfInterestDefinition.PointOfInterestTemplateName;

        worldEntityHelperContent = new WorldEntityHelper.WorldEntityHelperContent();
        // The flag is still false here, so the base mesh is built hidden.
        worldEntityHelperContent.SetVisible(isBasicPointOfInterestVisible);
        WorldEntityHelper.CombinesMeshOrInstanciateIFP(instanciateIdName, this, this.PointOfInterest.WorldPosition,
                                                        MaxInstancingCount,
                                                        PrimitiveLayerMask.POI, PrimitiveLayerMask.POIFx,
                                                        worldEntityHelperContent);
        // Protections are added to the base content, so clearing that content in Release removes
        // them as well.
        WorldEntityHelper.AddCircularProtection(this, this.PointOfInterest.WorldPosition, 0.5f, worldEntityHelperContent);
        WorldEntityHelper.AddWinterProtection(this, this.PointOfInterest.WorldPosition, worldEntityHelperContent);

        // GameObject POIType
        CreateOrRegeneratePointOfInterestTypeIFN();

        // GameObject icon
        CreatePointOfInterestIcon();

        // Runs after the type creation, which already ran the visibility check, so the FX starts
        // with the settled flag.
        CreateOrRegeneratePointOfInterestFXTypeIFN();

        // Setup the context bubble.
        this.UpdateTooltipContent();

        // Sets the leech FX for the current kaiju state; EventKaijuLeechUpdated and descriptor
        // changes call it again later.
        UpdateKaijuLeechFX();
    }

    /// <summary>
    /// Undoes everything Ignite set up, so OnDestroy's null asserts hold.
    /// </summary>
    public override void Release()
    {
        if (this.eventService != null)
        {
            // Removing a new delegate built from the same target and method detaches the handler
            // added in Ignite.
            this.eventService.EventRaise -= new System.EventHandler<EventRaiseEventArgs>(this.EventService_EventRaise);
            this.eventService = null;
        }
        if (this.kaijuLeechFxInstance != null)
        {
            // Destroyed at once rather than at the end of the frame.
            GameObject.DestroyImmediate(this.kaijuLeechFxInstance);
            this.kaijuLeechFxInstance = null;
        }
        if (this.kaijuLeechFxPrefab != null)
        {
            this.kaijuLeechFxPrefab = null;
        }
        if (this.PointOfInterest != null)
        {
            this.PointOfInterest.DescriptorCollectionChanged -= new CollectionChangeEventHandler(this.PointOfInterest_DescriptorCollectionChanged);
            this.PointOfInterest.OnUntappedDustDepositsChange -= new System.EventHandler<System.EventArgs>(this.PointOfInterest_OnUntappedDustDepositsChange);
        }

        // Remove object TypePOI ASAP
        WorldPatchDependantBehaviour.ClearContentASAP(this.gameObject);

        // May start the vanishing GOT effect before the type content is cleared.
        DestroyPointOfInterestType();

        DestroyPointOfInterestIcon();

        DestroyPointOfInterestFX();

        this.PointOfInterest = null;

        if (worldEntityHelperContent != null)
        {
            // Only the base content is cleared here. The type and icon contents were already
            // cleared by their Destroy calls, so they are only asserted empty.
            worldEntityHelperContent.Clear();
            worldEntityHelperContent = null;
        }
        if (worldEntityHelperContentPOIType != null)
        {
            Diagnostics.Assert(worldEntityHelperContentPOIType.Empty);
            worldEntityHelperContentPOIType = null;
        }
        if (worldEntityHelperContentIcon != null)
        {
            Diagnostics.Assert(worldEntityHelperContentIcon.Empty);
            worldEntityHelperContentIcon = null;
        }

        if (this.PlayerControllerRepositoryService != null)
        {
            this.PlayerControllerRepositoryService.ActivePlayerControllerChange -= PlayerControllerRepositoryService_ActivePlayerControllerChange;
            this.PlayerControllerRepositoryService = null;
        }
        if (this.departmentOfScience != null)
        {
            this.departmentOfScience.TechnologyUnlocked -= new DepartmentOfScience.ConstructibleElementEventHandler(this.DepartmentOfScience_TechnologyUnlocked);
            this.departmentOfScience = null;
        }
        this.GlobalPositionningService = null;
        this.WorldEntityMappingService = null;

        this.interpreterContext = null;

        base.Release();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Each assert checks that Release ran before the object was destroyed.
        Diagnostics.Assert(this.interpreterContext == null);
        Diagnostics.Assert(this.pointOfInterestFxObject == null);
        Diagnostics.Assert(this.pointOfInterestFxPrefab == null);
        Diagnostics.Assert(this.pointOfInterestTypeObject == null);
        Diagnostics.Assert(this.pointOfInterestTypePrefab == null);
        Diagnostics.Assert(this.pointOfInterestIconObject == null);
        Diagnostics.Assert(this.worldEntityHelperContent == null);
        Diagnostics.Assert(this.worldEntityHelperContentPOIType == null);
        Diagnostics.Assert(this.worldEntityHelperContentIcon == null);
        Diagnostics.Assert(this.departmentOfScience == null);
        Diagnostics.Assert(this.PointOfInterest == null);
    }

    protected virtual void CreatePointOfInterestIcon()
    {
        // A null result means no icon is mapped for this point, and nothing else about the icon
        // changes.
        pointOfInterestIconObject = WorldEntityMappingService.Instantiate(this.PointOfInterest, "PointOfInterest.Icon", interpreterContext);
        if (pointOfInterestIconObject == null)
        {
            return;
        }

        // Read straight after Instantiate, because the service reports the most recently
        // instantiated asset.
        string instanciateAssetPath = WorldEntityMappingService.LastInstanciedObjectAssetPath();

        // Configure object.
        pointOfInterestIconObject.transform.parent = this.transform;
        pointOfInterestIconObject.transform.localPosition = Vector3.zero;

        if (worldEntityHelperContentIcon == null)
        {
            worldEntityHelperContentIcon = new WorldEntityHelper.WorldEntityHelperContent();
        }
        // With an empty asset path, the template name plus the object name form the id. Icons
        // sharing an id are instanced together, up to 256.
        string instanciateIdName = instanciateAssetPath != string.Empty ? instanciateAssetPath :
                                                                            (string)this.PointOfInterest.PointOfInterestDefinition.PointOfInterestTemplateName + pointOfInterestIconObject.name;
        WorldEntityHelper.CombinesMeshOrInstanciateIFP(instanciateIdName, pointOfInterestIconObject, this.WorldPosition,
                                                        256,
                                                        PrimitiveLayerMask.POIIcon, PrimitiveLayerMask.POIFx,
                                                        worldEntityHelperContentIcon);
        // The icon takes the current flag, since it may be rebuilt after the point was hidden or
        // shown.
        worldEntityHelperContentIcon.SetVisible(isBasicPointOfInterestVisible);
    }

    protected virtual void CreateOrRegeneratePointOfInterestFXTypeIFN()
    {
        // Looked up on every call. The result decides between keeping, replacing or dropping the
        // FX object.
        GameObject poiFxPrefab = this.WorldEntityMappingService.GetPrefab(this.PointOfInterest, "PointOfInterest.FX", this.interpreterContext);

        // Already instantiated.
        if (poiFxPrefab == this.pointOfInterestFxPrefab)
        {
            return;
        }
        // Destroy the previous fx.
        this.DestroyPointOfInterestFX();
        // Both asserts hold only if an FX object existed whenever a prefab was stored, which
        // DestroyPointOfInterestFX relies on.
        Diagnostics.Assert(this.pointOfInterestFxPrefab == null);
        Diagnostics.Assert(this.pointOfInterestFxObject == null);

        // No FX is mapped for the current state, so the point is left without one.
        if (poiFxPrefab == null)
        {
            return;
        }

        // Instantiate
        this.pointOfInterestFxPrefab = poiFxPrefab;
        this.pointOfInterestFxObject = GameObject.Instantiate(this.pointOfInterestFxPrefab);
        // The name comes from the last asset the mapping service resolved, which is the GetPrefab
        // call above.
        this.pointOfInterestFxObject.name = WorldEntityMappingService.LastInstanciedObjectAssetName();

        // Configure object.
        this.pointOfInterestFxObject.transform.parent = this.transform;
        this.pointOfInterestFxObject.transform.localPosition = Vector3.zero;
        this.pointOfInterestFxObject.transform.localRotation = Quaternion.identity;
        // A new FX object follows the current visibility flag.
        this.pointOfInterestFxObject.SetActive(isBasicPointOfInterestVisible);
    }

    protected virtual void CreateOrRegeneratePointOfInterestTypeIFN()
    {
        // Visibility is settled first, so SetVisible and the GOT choice below use the current
        // flag.
        UpdatePointOfInterestVisibility();

        GameObject poiTypePrefab;
        // The improvement decides which mapping key picks the type prefab.
        if (this.PointOfInterest.PointOfInterestImprovement != null)
        {
            poiTypePrefab = WorldEntityMappingService.GetPrefab(this.PointOfInterest, "PointOfInterest.Improvement",
                                                                    null);
        }
        else
        {
            poiTypePrefab = WorldEntityMappingService.GetPrefab(this.PointOfInterest, "PointOfInterest.NoImprovement",
                                                                    null);
        }
        // Read now, before any other mapping call replaces the last asset path.
        string instanciateAssetPath = WorldEntityMappingService.LastInstanciedObjectAssetPath();

        // Already instantiated.
        if (poiTypePrefab == this.pointOfInterestTypePrefab)
        {
            return;
        }
        // Destroy the previous type object.
        if (this.pointOfInterestTypeObject != null)
        {
            this.DestroyPointOfInterestType();
            Diagnostics.Assert(this.pointOfInterestTypeObject == null);
            Diagnostics.Assert(this.pointOfInterestTypePrefab == null);
        }
        if (poiTypePrefab == null)
        {
            return;
        }

        // Instantiate
        this.pointOfInterestTypePrefab = poiTypePrefab;
        this.pointOfInterestTypeObject = GameObject.Instantiate(this.pointOfInterestTypePrefab);
        Diagnostics.Assert(this.pointOfInterestTypeObject != null);
        Diagnostics.Assert(instanciateAssetPath != null && instanciateAssetPath != string.Empty);
        this.pointOfInterestTypeObject.name = WorldEntityMappingService.LastInstanciedObjectAssetName();

        // Configure object.
        this.pointOfInterestTypeObject.transform.parent = this.transform;
        this.pointOfInterestTypeObject.transform.localPosition = Vector3.zero;
        if (this.pointOfInterestTypeObject != null)
        {
            if (worldEntityHelperContentPOIType == null)
            {
                worldEntityHelperContentPOIType = new WorldEntityHelper.WorldEntityHelperContent();
            }
            // Example: with POITypeMaxInstancingCount -1 and MaxInstancingCount 8, the cap is 8.
            // With POITypeMaxInstancingCount 4, the cap is 4. With 0, or with -1 while
            // MaxInstancingCount is 0, only the mesh is combined.
            if ((MaxInstancingCount > 0 || POITypeMaxInstancingCount > 0) && POITypeMaxInstancingCount != 0)
            {
                int instancedMaxInstancingCount = POITypeMaxInstancingCount <= 0 ? MaxInstancingCount : POITypeMaxInstancingCount;
                // An owned point gets its faction affinity name as an id prefix, so the same
                // template is instanced apart for each affinity.
                string empirePrefix = this.PointOfInterest.Empire == null ? string.Empty : (string)this.PointOfInterest.Empire.Faction.Affinity.Name + "/";
                string instanciateIdName = instanciateAssetPath != string.Empty ? instanciateAssetPath :
                                                                                    empirePrefix + (string)this.PointOfInterest.PointOfInterestDefinition.PointOfInterestTemplateName + pointOfInterestTypeObject.name;
                WorldEntityHelper.CombinesMeshOrInstanciateIFP(instanciateIdName, this.pointOfInterestTypeObject, this.WorldPosition,
                                                                instancedMaxInstancingCount,
                                                                PrimitiveLayerMask.POI, PrimitiveLayerMask.POIFx,
                                                                worldEntityHelperContentPOIType);
            }
            else
            {
                // Not instanced: only combine the mesh.
                WorldEntityHelper.CombinesMeshIFP(this.pointOfInterestTypeObject, this.WorldPosition,
                                                    PrimitiveLayerMask.POI, PrimitiveLayerMask.POIFx,
                                                    worldEntityHelperContentPOIType);
            }

            // The apparition effect plays only when configured and the point is visible; otherwise
            // only the visibility is applied.
            if (POITypeAutoGOTEffect
                && isBasicPointOfInterestVisible)
            {
                worldEntityHelperContentPOIType.SetVisible(isBasicPointOfInterestVisible);
                worldEntityHelperContentPOIType.LaunchAnimationGOTEffectIFN(GOTEffectApparitionDuration, false, this.transform.position.y);
            }
            else
            {
                worldEntityHelperContentPOIType.SetVisible(isBasicPointOfInterestVisible);
            }
        }
    }

    protected virtual void DestroyPointOfInterestIcon()
    {
        if (worldEntityHelperContentIcon != null)
        {
            // The icon content is cleared but kept, so CreatePointOfInterestIcon can refill it.
            worldEntityHelperContentIcon.Clear();
        }
        if (this.pointOfInterestIconObject != null)
        {
            GameObject.DestroyImmediate(this.pointOfInterestIconObject);
            this.pointOfInterestIconObject = null;
        }
    }

    protected virtual void DestroyPointOfInterestFX()
    {
        if (this.pointOfInterestFxObject != null)
        {
            GameObject.DestroyImmediate(this.pointOfInterestFxObject);
            this.pointOfInterestFxObject = null;
            // The prefab is forgotten only together with its object, so the next regeneration
            // instantiates again.
            this.pointOfInterestFxPrefab = null;
        }
    }

    protected virtual void DestroyPointOfInterestType()
    {
        if (worldEntityHelperContentPOIType != null)
        {
            // The vanishing effect is launched before Clear, on the content still holding the type
            // meshes.
            if (POITypeAutoGOTEffect)
            {
                worldEntityHelperContentPOIType.LaunchAnimationGOTEffectIFN(GOTEffectVanishingDuration, true, this.transform.position.y);
            }
            worldEntityHelperContentPOIType.Clear();
        }
        if (this.pointOfInterestTypeObject != null)
        {
            GameObject.DestroyImmediate(this.pointOfInterestTypeObject);
            this.pointOfInterestTypeObject = null;
            this.pointOfInterestTypePrefab = null;
        }
        // Remove tooltip context.
        CursorTarget cursorTarget = this.GetComponent<CursorTarget>();
        if (cursorTarget != null)
        {
            cursorTarget.EditableTooltipClass = string.Empty;
            cursorTarget.EditableTooltipContent = string.Empty;
            cursorTarget.EditableTooltipContext = null;
        }
    }

    protected virtual void PlayerControllerRepositoryService_ActivePlayerControllerChange(object sender, ActivePlayerControllerChangeEventArgs e)
    {
        if (this.departmentOfScience != null)
        {
            this.departmentOfScience.TechnologyUnlocked -= new DepartmentOfScience.ConstructibleElementEventHandler(this.DepartmentOfScience_TechnologyUnlocked);
        }
        // The old agency is detached first, so TechnologyUnlocked from a former active empire no
        // longer reaches this point.
        this.departmentOfScience = e.ActivePlayerController.Empire.GetAgency<DepartmentOfScience>();
        if (this.departmentOfScience != null)
        {
            this.departmentOfScience.TechnologyUnlocked += new DepartmentOfScience.ConstructibleElementEventHandler(this.DepartmentOfScience_TechnologyUnlocked);
        }
        // Visibility is recomputed against the new empire's researched technologies.
        UpdatePointOfInterestVisibility();
    }

    protected void UpdatePointOfInterestVisibility()
    {
        // Only points without an improvement can be hidden; improved points are always shown.
        if (this.PointOfInterest.PointOfInterestImprovement == null)
        {
            string visibilityTechnology = string.Empty;
            // departmentOfScience is set only when an active player controller existed at Ignite
            // or one has changed since then. Until then the location stays hidden.
            if (this.PointOfInterest.PointOfInterestDefinition.TryGetValue("VisibilityTechnology", out visibilityTechnology)
                && (departmentOfScience == null || departmentOfScience.GetTechnologyState(visibilityTechnology) != DepartmentOfScience.ConstructibleElement.State.Researched))
            {
                // Hidden when a visibility technology is defined and the active empire has not
                // researched it, or when no science agency is known.
                HideBasicPointOfInterest();
                return;
            }
        }

        // Also reached when no VisibilityTechnology is defined, so such points are always visible.
        ShowBasicPointOfInterest();
    }

    private void DepartmentOfScience_TechnologyUnlocked(object sender, ConstructibleElementEventArgs e)
    {
        // Any unlocked technology triggers a recheck, since the required technology's state is
        // read fresh.
        UpdatePointOfInterestVisibility();
    }

    private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
    {
        var raisedEvent = e.RaisedEvent;
        if (raisedEvent == null)
        {
            return;
        }

        // Only leech updates matter here; other events are ignored.
        if (raisedEvent is EventKaijuLeechUpdated)
        {
            this.UpdateKaijuLeechFX();
        }
    }

    private void HideBasicPointOfInterest()
    {
        // Returns early when already hidden, so repeated calls do no work.
        if (!isBasicPointOfInterestVisible)
        {
            return;
        }
        isBasicPointOfInterestVisible = false;
        if (worldEntityHelperContent != null)
        {
            worldEntityHelperContent.SetVisible(isBasicPointOfInterestVisible);
        }
        if (worldEntityHelperContentPOIType != null)
        {
            worldEntityHelperContentPOIType.SetVisible(isBasicPointOfInterestVisible);
        }
        if (worldEntityHelperContentIcon != null)
        {
            worldEntityHelperContentIcon.SetVisible(isBasicPointOfInterestVisible);
        }
        if (this.pointOfInterestFxObject != null)
        {
            this.pointOfInterestFxObject.SetActive(isBasicPointOfInterestVisible);
        }

        if (this.pointOfInterestIconObject != null)
        {
            this.pointOfInterestIconObject.SetActive(isBasicPointOfInterestVisible);
        }

        // Marks the patch's buildings dirty after visibility changes, so the patch rebuilds its
        // content.
        InvalidatePatch();
        this.UpdateTooltipContent();
    }

    private void InvalidatePatch()
    {
        var patch = this.GlobalPositionningService.GetWorldPatch(this.WorldPosition);
        if ((patch != null))
        {
            patch.Invalidate(WorldPatch.DirtyFlag.Buildings);
        }
    }

    private void PointOfInterest_DescriptorCollectionChanged(object sender, CollectionChangeEventArgs e)
    {
        // Order: the type object first, since it also recomputes visibility, then the icon rebuilt
        // from scratch, the FX, the tooltip and the leech FX.
        this.CreateOrRegeneratePointOfInterestTypeIFN();
        this.DestroyPointOfInterestIcon();
        this.CreatePointOfInterestIcon();
        this.CreateOrRegeneratePointOfInterestFXTypeIFN();
        this.UpdateTooltipContent();
        // The patch is invalidated only when the point is shown.
        if (isBasicPointOfInterestVisible)
        {
            this.InvalidatePatch();
        }
        this.UpdateKaijuLeechFX();
    }

    private void PointOfInterest_OnUntappedDustDepositsChange(object sender, System.EventArgs e)
    {
        // Only the dust deposit tooltip suffix depends on this event.
        this.UpdateTooltipContent();
    }

    private void ShowBasicPointOfInterest()
    {
        // Returns early when already shown, so the appearance animation and patch invalidation are
        // not repeated.
        if (isBasicPointOfInterestVisible)
        {
            return;
        }
        isBasicPointOfInterestVisible = true;
        if (worldEntityHelperContent != null)
        {
            worldEntityHelperContent.SetVisible(isBasicPointOfInterestVisible);
            if (!apparitionAnimationDone)
            {
                // Appearance animation lasting 1 for the base mesh, played only on the first
                // reveal.
                worldEntityHelperContent.LaunchAnimationGOTEffectIFN(1, false, this.transform.position.y);
            }
        }
        if (worldEntityHelperContentPOIType != null)
        {
            worldEntityHelperContentPOIType.SetVisible(isBasicPointOfInterestVisible);
            if (!apparitionAnimationDone)
            {
                worldEntityHelperContentPOIType.LaunchAnimationGOTEffectIFN(1, false, this.transform.position.y);
            }
        }
        if (worldEntityHelperContentIcon != null)
        {
            worldEntityHelperContentIcon.SetVisible(isBasicPointOfInterestVisible);
        }
        if (this.pointOfInterestFxObject != null)
        {
            this.pointOfInterestFxObject.SetActive(isBasicPointOfInterestVisible);
        }

        if (this.pointOfInterestIconObject != null)
        {
            this.pointOfInterestIconObject.SetActive(isBasicPointOfInterestVisible);
        }
        // Set after both animations start, so later hide and show cycles only toggle visibility.
        apparitionAnimationDone = true;
        InvalidatePatch();
        this.UpdateTooltipContent();
    }

    private void UpdateKaijuLeechFX()
    {
        bool leechByKaiju = false;

        // The leech FX needs a kaiju in the region and a LeechByKaijusDescriptor that the kaiju's
        // simulation tags contain.
        if (this.PointOfInterest.Region.Kaiju != null)
        {
            string leechByKaijusDescriptor = string.Empty;
            if (this.PointOfInterest.PointOfInterestDefinition.TryGetValue("LeechByKaijusDescriptor", out leechByKaijusDescriptor)
                && this.PointOfInterest.Region.Kaiju.SimulationObject.Tags.Contains(leechByKaijusDescriptor))
            {
                leechByKaiju = true;
            }
        }
        if (leechByKaiju)
        {
            if (this.kaijuLeechFxInstance == null)
            {
                if (this.kaijuLeechFxPrefab == null)
                {
                    // Fetched once and cached; later rebuilds of the instance reuse this prefab.
                    this.kaijuLeechFxPrefab = this.WorldEntityMappingService.GetPrefab(this.PointOfInterest, "PointOfInterest.KaijuLeech", this.interpreterContext);
                    if (this.kaijuLeechFxPrefab == null)
                    {
                        // Without a mapped prefab no instance is made; the next update tries
                        // again.
                        return;
                    }
                }
                this.kaijuLeechFxInstance = GameObject.Instantiate(this.kaijuLeechFxPrefab);
                this.kaijuLeechFxInstance.transform.parent = this.transform;
            }
            // Reset on every update so the FX sits on the point at unit scale.
            this.kaijuLeechFxInstance.transform.localPosition = Vector3.zero;
            this.kaijuLeechFxInstance.transform.localScale = Vector3.one;
            var globalPosition = GlobalPositionningService.Get3DPosition(this.PointOfInterest.Region.Kaiju.WorldPosition);
            // The target uses the FX's own height, so it turns only around the vertical axis to
            // face the kaiju.
            this.kaijuLeechFxInstance.transform.LookAt(new Vector3(globalPosition.x,
                                                                    this.kaijuLeechFxInstance.transform.position.y,
                                                                    globalPosition.z));
        }
        else
        {
            if (this.kaijuLeechFxInstance != null)
            {
                // Removed once the kaiju no longer leeches or leaves the region.
                GameObject.Destroy(this.kaijuLeechFxInstance);
                this.kaijuLeechFxInstance = null;
            }
        }
    }

    private void UpdateTooltipContent()
    {
        CursorTarget cursorTarget = this.GetComponent<CursorTarget>();

        if (cursorTarget != null)
        {
            // When the creeping node exists and is finished, the method returns and leaves the
            // current tooltip values as they are.
            if (this.PointOfInterest.CreepingNodeImprovement != null)
            {
                var gameService = Services.GetService<IGameService>();
                var gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
                Diagnostics.Assert(gameEntityRepositoryService != null);
                var creepingNode = default(CreepingNode);
                if (gameEntityRepositoryService.TryGetValue(this.PointOfInterest.CreepingNodeGUID, out creepingNode))
                {
                    if (!creepingNode.IsUnderConstruction)
                    {
                        // Cancel tooltip as the creeping node is already there
                        return;
                    }
                }
            }

            if (this.PointOfInterest.PointOfInterestImprovement != null)
            {
                // Improved points show the improvement name with the point as context.
                cursorTarget.EditableTooltipClass = "PointOfInterest";
                cursorTarget.EditableTooltipContent = (string)this.PointOfInterest.PointOfInterestImprovement.Name;
                cursorTarget.EditableTooltipContext = this.PointOfInterest;

                if (this.PointOfInterest.Region.MinorEmpire != null)
                {
                    // An unpacified village at this position replaces that with a garrison tooltip
                    // whose context is the village.
                    BarbarianCouncil barbarianCouncil = this.PointOfInterest.Region.MinorEmpire.GetAgency<BarbarianCouncil>();
                    Village village = barbarianCouncil.GetVillageAt(this.PointOfInterest.WorldPosition);
                    if ((village != null) && (!village.HasBeenPacified))
                    {
                        cursorTarget.EditableTooltipClass = "PointOfInterest.Garrison";
                        cursorTarget.EditableTooltipContent = (string)this.PointOfInterest.PointOfInterestImprovement.Name;
                        cursorTarget.EditableTooltipContext = village;
                    }
                }
            }
            else if (isBasicPointOfInterestVisible)
            {
                string tooltipClass = string.Empty;
                if (this.PointOfInterest.PointOfInterestDefinition.TryGetValue("TooltipClass", out tooltipClass))
                {
                    cursorTarget.EditableTooltipClass = tooltipClass;
                }
                else
                {
                    cursorTarget.EditableTooltipClass = "PointOfInterest";
                }
                cursorTarget.EditableTooltipContent = (string)this.PointOfInterest.PointOfInterestDefinition.PointOfInterestTemplateName;
                cursorTarget.EditableTooltipContext = this.PointOfInterest;
            }
            else
            {
                // A hidden point only loses its tooltip class; content and context stay as they
                // were.
                cursorTarget.EditableTooltipClass = string.Empty;
            }

            if (this.PointOfInterest.UntappedDustDeposits)
            {
                // Appended to the content set above, for example "Ruins" becomes
                // "Ruins_DustDeposit".
                cursorTarget.EditableTooltipContent += "_DustDeposit";
            }
        }
    }
    Transform IWorldEntityWithCulling.Transform
    {
        get
        {
            // Exposes the entity's own Transform to the culling system.
            return Transform;
        }
    }
}
