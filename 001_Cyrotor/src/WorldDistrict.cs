/*
 * Renders one district of a city on the world map as a Unity object and keeps it in step with the
 * simulation. Ignite binds the object to its District, caches the owning city, subscribes to
 * district, city and booster events, and builds the base mesh, the district-type prefab, the city
 * boundary, the per-direction separation walls and any infected or camp decoration. Release tears
 * those pieces down and unsubscribes. The event handlers route back into
 * CreateOrRegenerateDistrictTypeIFN and RegenerateDistrictSeparation. Those methods compare
 * against a cached prefab and a pair of swapped separation arrays, so only pieces that changed are
 * rebuilt. The static FillDistrictSeparations and DoesARoadPassInDistrictTo choose, for each hex
 * direction, the wall, cliff or opening to draw from district types, terrain height and city
 * roads.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;

/// <summary>
/// Implements a representation of a <see cref="District"/> in the world.
/// </summary>
public class WorldDistrict : WorldEntity, IWorldEntityWithCulling, IWorldEntityWithInterfaceConstraintCulling
{
    #region Private fields

    /// <summary>
    /// Mesh content combined from the district's own object during Ignite; Release animates it out,
    /// clears it and drops the reference.
    /// </summary>
    private WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContentBase;
    /// <summary>
    /// Mesh content built from the district-type prefab. DestroyDistrictType clears it but keeps
    /// the object for the next rebuild; only Release drops the reference.
    /// </summary>
    private WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContentDistrictType;
    /// <summary>
    /// Instantiated only by the district on the city's center tile. It must carry a
    /// WorldAreaHexagonRenderer for RegenerateCityBoundary to draw anything.
    /// </summary>
    [SerializeField]
    private GameObject cityBoundaryPrefab;
    /// <summary>
    /// Instantiated only for Camp districts of a city that has a Camp; the prefab must carry a
    /// CampBoundaryController component.
    /// </summary>
    [SerializeField]
    private GameObject campBoundaryControllerPrefab;
    /// <summary>
    /// Set only in Ignite for camp districts. Release calls its Release before destroying its
    /// GameObject.
    /// </summary>
    private CampBoundaryController campBoundaryController = null;
    private GameObject districtTypeObject = null;
    /// <summary>
    /// Prefab last used to build districtTypeObject. CreateOrRegenerateDistrictTypeIFN compares
    /// each newly mapped prefab against it and skips the rebuild when they match.
    /// </summary>
    private GameObject districtTypeObjectPrefab = null;
    /// <summary>
    /// Exists only on the district of the city's center tile; Release destroys its generated mesh.
    /// </summary>
    private GameObject cityBoundaryObject = null;
    private GameObject districtInfectedObject = null;
    /// <summary>
    /// Prefab picked at random by CreateInfectedTypeObject; DestroyInfectedTypeObject clears it
    /// together with the instance.
    /// </summary>
    private GameObject districtInfectedObjectPrefab = null;
    /// <summary>
    /// Written only through the District property, so the cached city always mirrors district.City.
    /// </summary>
    private District district = null;
    private City city = null;
    /// <summary>
    /// One entry per WorldOrientation, indexed like the separation arrays; each entry holds the
    /// combined mesh of the wall drawn in that direction.
    /// </summary>
    private WorldEntityHelper.WorldEntityHelperContent[] worldEntityHelperContentBattlement;
    private GameObject[] battlementGameObjects;
    /// <summary>
    /// Allocated lazily the first time separations are regenerated under siege. Each entry is one
    /// group per direction, holding fence pieces and a banner.
    /// </summary>
    private GameObject[] siegeFenceGameObjects;
    /// <summary>
    /// Two buffers that RegenerateDistrictSeparation swaps on every call. Current receives the
    /// fresh result and previous keeps the last one, so only directions whose type changed are
    /// rebuilt.
    /// </summary>
    private DistrictSeparationType[] currentDistrictSeparationType;
    private DistrictSeparationType[] previousDistrictSeparationType;

    #endregion

    /// <summary>
    /// Inspector-assigned pools from which CreateInfectedTypeObject picks one prefab at random
    /// while the city is infected. The exploitation pool is tried only for Exploitation districts.
    /// </summary>
    public GameObject[] infectedDistrictPrefabs;
    public GameObject[] infectedExplotationPrefabs;

    /// <summary>
    /// Initializes a new instance of the <see cref="WorldDistrict"/> class.
    /// </summary>
    public WorldDistrict()
    {
    }

    #region IWorldEntityWithInterfaceConstraintCulling Members

    /// <summary>
    /// Anchor one world unit above the district's transform, or half a unit for Camp districts. It
    /// reads District, which is null before Ignite and after Release, so reading it then throws.
    /// </summary>
    public Vector3 AnchorPosition
    {
        get
        {
            Vector3 result = base.transform.position + Vector3.up;
            if (this.District.Type == DistrictType.Camp)
            {
                result = base.transform.position + 0.5f * Vector3.up;
            }
            return result;
        }
    }

    #endregion

    #region Private Fields

    private static readonly string FactionColorShaderPropertyName = "_FactionColor";
    /// <summary>
    /// Minus one marks the shader id as not yet resolved. SetFactionColor looks it up once and
    /// caches it for every instance.
    /// </summary>
    private static int factionColorShaderPropertyId = -1;

    #endregion

    /// <summary>
    /// Returns null unless Ignite created a camp boundary for a Camp district of a city with a
    /// camp.
    /// </summary>
    public CampBoundaryController GetCampBoundaryController()
    {
        return campBoundaryController;
    }

    #region IWorldEntityWithCulling Members

    /// <summary>
    /// Auto-implemented flag stored for the culling system; nothing in this class reads it.
    /// </summary>
    bool IWorldEntityWithCulling.Visible { get; set; }

    Transform IWorldEntityWithCulling.Transform
    {
        get
        {
            return this.Transform;
        }
    }

    /// <summary>
    /// Only asserts that the cached city still matches the district's city, then reports readiness
    /// unconditionally.
    /// </summary>
    bool IWorldEntityWithCulling.PrepareForCulling()
    {
        Diagnostics.Assert(this.city != null && this.city == this.District.City);
        return true;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the cursor target of the district.
    /// </summary>
    public DistrictWorldCursorTarget CursorTarget { get; private set; }

    /// <summary>
    /// Gets the corresponding <see cref="District"/>.
    /// </summary>
    public District District
    {
        get
        {
            return this.district;
        }
        // Assigning the district also refreshes the cached city. Release assigns null, which
        // clears both, and its following assertion checks this.
        private set
        {
            this.district = value;
            this.city = (this.district == null) ? null : this.district.City;
        }
    }

    #endregion

    #region Private properties

    /// <summary>Gets or sets the cursor service.</summary>
    private global::Cyrotor.Unity.View.ICursorService CursorService { get; set; }

    /// <summary>Gets or sets the global positionning service.</summary>
    private IGlobalPositionningService GlobalPositionningService { get; set; }


    /// <summary>
    /// Gets or sets the World Entity Mapping service.
    /// </summary>
    private IWorldEntityMappingService WorldEntityMappingService { get; set; }

    #endregion

    #region WorldEntity Members

    /// <summary>
    /// Order matters here. The base Ignite runs first. CursorTarget must exist before
    /// CreateOrRegenerateDistrictTypeIFN writes tooltip data into it. The district must be cast,
    /// and its city cached, before the city events are subscribed. The four per-direction arrays
    /// must be allocated before RegenerateDistrictSeparation indexes them. A game entity that is
    /// not a District throws InvalidOperationException after the services have already been
    /// fetched.
    /// </summary>
    public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
    {
        // Let the base class perform it's initialization.
        yield return base.Ignite(gameEntity, serviceProvider);

        // Grab the game services we need.
        this.GlobalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
        // Kept in a property because CreateOrRegenerateDistrictTypeIFN,
        // RegenerateDistrictSeparation and the booster handler read it later.
        this.WorldEntityMappingService = serviceProvider.GetService<IWorldEntityMappingService>();

        this.CursorService = Cyrotor.Unity.Framework.Services.GetService<Cyrotor.Unity.View.ICursorService>();

        // Reuses a cursor target already present on the GameObject and adds one only when it is
        // missing.
        this.CursorTarget = this.GetComponent<DistrictWorldCursorTarget>();
        if (this.CursorTarget == null)
            this.CursorTarget = this.gameObject.AddComponent<DistrictWorldCursorTarget>();

        this.District = gameEntity as District;
        if (this.District == null)
        {
            throw new System.InvalidOperationException("The game entity is not an district.");
        }

        // Each subscription here has a matching unsubscription in Release. Descriptor and level
        // events both rebuild the type prefab and the separations.
        this.District.DescriptorCollectionChanged += District_DescriptorCollectionChanged;
        this.District.LevelChange += District_LevelChanged;

        Diagnostics.Assert(city != null && city == District.City);
        this.city.CitySiegeChange += this.City_CitySiegeChange;
        this.city.CityOwnerChange += this.City_CityOwnerChange;
        this.city.CityDistrictCollectionChange += this.City_CityDistrictCollectionChange;
        this.city.CityCadastralChange += this.City_CityCadastralChange;

        // Copies the district's tile so that Attach and the mesh helpers place the object on that
        // tile.
        this.WorldPosition = this.District.WorldPosition;

        this.Attach();
        this.worldEntityHelperContentBase = new WorldEntityHelper.WorldEntityHelperContent();
        // The base mesh is combined from this object, plus a circular protection of radius 0.5
        // around the tile. Both are tracked in worldEntityHelperContentBase so Release can clear
        // them together.
        WorldEntityHelper.CombinesMeshIFP(this, this.WorldPosition, PrimitiveLayerMask.WorldDistrict, PrimitiveLayerMask.WorldDistrictFx, this.worldEntityHelperContentBase);
        WorldEntityHelper.AddCircularProtection(this, this.District.WorldPosition, 0.5f, this.worldEntityHelperContentBase);

        // All four arrays are sized by WorldOrientation.Count and indexed by an orientation cast
        // to int.
        this.worldEntityHelperContentBattlement = new WorldEntityHelper.WorldEntityHelperContent[(int)WorldOrientation.Count];
        this.battlementGameObjects = new GameObject[(int)WorldOrientation.Count];
        this.currentDistrictSeparationType = new DistrictSeparationType[(int)WorldOrientation.Count];
        this.previousDistrictSeparationType = new DistrictSeparationType[(int)WorldOrientation.Count];
        // Animations run longer while the loading screen is up: 7 instead of 5 for the district
        // type, and 4.5 instead of 2.5 for the separations.
        CreateOrRegenerateDistrictTypeIFN(LoadingScreen.LoadingInProgress ? 7f : 5f);
        this.CreateCityBoundaryIFN();
        RegenerateDistrictSeparation(false, LoadingScreen.LoadingInProgress ? 4.5f : 2.5f);

        // An infected city gets the infected decoration in addition to the regular district-type
        // prefab.
        if (this.city.IsInfected)
        {
            this.CreateInfectedTypeObject();
        }
        // Only the district on the city's own tile listens for boosters. CreateCityBoundaryIFN
        // applies the same tile test to the boundary.
        if (this.WorldPosition == this.city.WorldPosition)
        {
            DepartmentOfPlanificationAndDevelopment departmentOfPlanificationAndDevelopment = this.city.Empire.GetAgency<DepartmentOfPlanificationAndDevelopment>();
            if (departmentOfPlanificationAndDevelopment != null)
            {
                departmentOfPlanificationAndDevelopment.BoosterCollectionChange += this.WorldDistrict_BoosterCollectionChange;
                // Boosters already active before this object existed are replayed as Add events,
                // so their visuals appear at once.
                Booster[] activeBoosters = departmentOfPlanificationAndDevelopment.GetActiveBoosters();
                for (int i = 0; i < activeBoosters.Length; i++)
                {
                   if (activeBoosters[i].TargetGUID == this.city.GUID)
                   {
                      this.WorldDistrict_BoosterCollectionChange(this, new BoosterCollectionChangeEventArgs(BoosterCollectionChangeAction.Add, activeBoosters[i]));
                   }
                }
            }
        }
        // The controller is instantiated as a child and given the city's camp only when the city
        // has a camp and this district is a Camp district.
        if (this.city.Camp != null && this.District.Type == DistrictType.Camp)
        {
            GameObject campBoundaryControllerInstance = UnityEngine.Object.Instantiate(this.campBoundaryControllerPrefab) as GameObject;
            campBoundaryControllerInstance.transform.SetParent(this.gameObject.transform);
            campBoundaryController = campBoundaryControllerInstance.GetComponent<CampBoundaryController>();
            campBoundaryController.Initialize(this.city.Camp);
        }
    }

    /// <summary>
    /// Builds a dirty mask for the world patch that holds this tile: the Buildings flag when for3D
    /// is true, a constant mask when forFids is true, and both when both are true. With both false,
    /// Invalidate is still called with zero. Nothing happens when no patch covers the tile.
    /// </summary>
    public void InvalidatePatch(bool for3D, bool forFids)
    {
        WorldPatch worldPatch = this.GlobalPositionningService.GetWorldPatch(this.WorldPosition);
        if (worldPatch != null)
        {
            ulong partsToInvalidate = 0;
            if (for3D)
            {
                partsToInvalidate |= WorldPatch.DirtyFlag.Buildings;
            }
            if (forFids)
            {
                partsToInvalidate |= 33554432ul;
            }
            worldPatch.Invalidate(partsToInvalidate);
        }
    }

    /// <summary>
    /// Releases the world entity.
    /// </summary>
    public override void Release()
    {
        // Let the base class perform it's release.
        base.Release();

        // Remove the mesh.
        if (worldEntityHelperContentBase != null)
        {
            // Each helper content animates its removal at the current height before it is cleared
            // and dropped. Removal calls pass true, where creation passes false. The order is base
            // mesh, then type mesh, then each direction's battlement.
            worldEntityHelperContentBase.LaunchAnimationGOTEffectIFN(1f, true, base.transform.position.y);
            worldEntityHelperContentBase.Clear();
            this.worldEntityHelperContentBase = null;
        }
        if (worldEntityHelperContentDistrictType != null)
        {
            worldEntityHelperContentDistrictType.LaunchAnimationGOTEffectIFN(1f, true, base.transform.position.y);
            worldEntityHelperContentDistrictType.Clear();
            this.worldEntityHelperContentDistrictType = null;
        }

        // Relies on Ignite having allocated the battlement arrays; on an object that was never
        // ignited these lengths throw.
        for (int i = 0; i < this.worldEntityHelperContentBattlement.Length; i++)
        {
            if (this.worldEntityHelperContentBattlement[i] != null)
            {
                this.worldEntityHelperContentBattlement[i].LaunchAnimationGOTEffectIFN(1f, true, base.transform.position.y);
                this.worldEntityHelperContentBattlement[i].Clear();
                this.worldEntityHelperContentBattlement[i] = null;
            }
        }

        // Clears content tied to this GameObject, then marks both patch parts dirty, the same
        // flags Attach sets when the district appears.
        WorldPatchDependantBehaviour.ClearContentASAP(this.gameObject);
        this.InvalidatePatch(true, true);

        this.worldEntityHelperContentBattlement = null;
        for (int i = 0; i < this.battlementGameObjects.Length; i++)
        {
            if (this.battlementGameObjects[i] != null)
            {
                UnityEngine.Object.DestroyImmediate(this.battlementGameObjects[i], true);
            }
        }

        // siegeFenceGameObjects stays null if the city was never besieged during this object's
        // life, hence the guarded bound.
        for (int i = 0; i < (this.siegeFenceGameObjects != null ? this.siegeFenceGameObjects.Length : 0); i++)
        {
            if (this.siegeFenceGameObjects[i] != null)
            {
                UnityEngine.Object.DestroyImmediate(this.siegeFenceGameObjects[i], true);
            }
        }

        if (this.CursorTarget != null)
            this.CursorTarget = null;

        // Unsubscribe from city events.
        city.CityDistrictCollectionChange -= this.City_CityDistrictCollectionChange;
        // Mirrors the booster subscription in Ignite, which exists only for the district on the
        // city's tile.
        if (city != null && city.WorldPosition == this.WorldPosition && city.Empire != null)
        {
            DepartmentOfPlanificationAndDevelopment agency = city.Empire.GetAgency<DepartmentOfPlanificationAndDevelopment>();
            if (agency != null)
            {
               agency.BoosterCollectionChange -= this.WorldDistrict_BoosterCollectionChange;
            }
        }

        // Unity's object truth test also treats an already destroyed boundary as absent. The
        // boundary's generated mesh is detached from its filter and destroyed explicitly.
        if (cityBoundaryObject)
        {
            var filter = cityBoundaryObject.GetComponent<MeshFilter>();
            var mesh = filter.mesh;
            filter.mesh = null;
            UnityEngine.Object.DestroyImmediate(mesh, true);
            this.cityBoundaryObject = null;
            Diagnostics.Assert(city != null);
        }

        // The controller releases its own state before its GameObject is destroyed.
        if (campBoundaryController != null)
        {
            campBoundaryController.Release();
            UnityEngine.Object.DestroyImmediate(campBoundaryController.gameObject);
            this.campBoundaryController = null;
        }

        // Unsubscribe from district events.
        if (this.District != null)
        {
            // Removes the district and city handlers registered in Ignite. Assigning null to
            // District also nulls city through the setter, which the assertion then checks.
            this.District.DescriptorCollectionChanged -= District_DescriptorCollectionChanged;
            this.District.LevelChange -= District_LevelChanged;
            this.city.CitySiegeChange -= this.City_CitySiegeChange;
            this.city.CityOwnerChange -= this.City_CityOwnerChange;
            this.city.CityCadastralChange -= this.City_CityCadastralChange;
            this.District = null;
            Diagnostics.Assert(this.city == null);
        }

        // Type and infected objects are destroyed after the district reference is gone; neither
        // method reads it.
        this.DestroyDistrictType();
        this.DestroyInfectedTypeObject();

        // Release the services.
        this.GlobalPositionningService = null;
    }

    #endregion

    /// <summary>
    /// Applies one color to the faction color property of every material on every MeshRenderer
    /// under the object, inactive children included. Materials without that property are skipped.
    /// </summary>
    private static void SetFactionColor(GameObject gameObject, Color color)
    {
        if (factionColorShaderPropertyId == -1)
        {
            factionColorShaderPropertyId = Shader.PropertyToID(FactionColorShaderPropertyName);
        }
        MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            MeshRenderer renderer = renderers[i];
            for (int j = 0; j < renderer.materials.Length; j++)
            {
                Material material = renderer.materials[j];
                if (material.HasProperty(factionColorShaderPropertyId))
                {
                    material.SetColor(factionColorShaderPropertyId, color);
                }
            }
        }
    }

    /// <summary>
    /// Computes the district separations for the specified district using the specified world positionning service.
    /// </summary>
    /// <param name="district">The district.</param>
    /// <param name="worldPositionningService">The world positionning service.</param>
    /// <param name="districtSeparations">The destination array of separations.</param>
    private static void FillDistrictSeparations(District district, IWorldPositionningService worldPositionningService, DistrictSeparationType[] districtSeparations)
    {
        sbyte curentHeight = worldPositionningService.GetTerrainHeight(district.WorldPosition);

        Diagnostics.Assert(districtSeparations.Length == (int)WorldOrientation.Count);
        for (int i = 0; i < (int)WorldOrientation.Count; i++)
        {
            // For each direction, the adjacent tile is looked up and matched against the city's
            // districts; a tile outside the city yields a null neighbour district.
            WorldPosition neighbourPosition = worldPositionningService.GetNeighbourTile(district.WorldPosition, (WorldOrientation)i, 1);
            District neighbourDistrict = district.City.Districts.FirstOrDefault(other => (other.WorldPosition == neighbourPosition));
            // Despite its name, this holds the neighbour tile's absolute terrain height, which is
            // compared below with curentHeight.
            sbyte heightDifference = worldPositionningService.GetTerrainHeight(neighbourPosition);

            // Priority classes: Exploitation is 0 and Center or Extension is 1. Improvement is 0,
            // raised to 1 when IsConstructible reports true for the
            // PreventsDistrictTypeExtensionConstruction flag on its tile. Any other type, such as
            // Camp, stays at -1.
            int districtExtensionPriority = -1;
            switch (district.Type)
            {
                case DistrictType.Exploitation:
                    districtExtensionPriority = 0;
                    break;
                case DistrictType.Center:
                case DistrictType.Extension:
                    districtExtensionPriority = 1;
                    break;
                case DistrictType.Improvement:
                    districtExtensionPriority = 0;
                    if (worldPositionningService != null && worldPositionningService.IsConstructible(district.WorldPosition, WorldPositionning.PreventsDistrictTypeExtensionConstruction))
                    {
                        districtExtensionPriority = 1;
                    }
                    break;
            }

            if (neighbourDistrict == null)
            {
                // Priority 1 at the city edge: with this tile at height 3 and the neighbour at 5,
                // 3 <= 3 holds and no separation is drawn. With the neighbour at 4 the test fails
                // and a cliff is drawn, basic where a ground road crosses this edge and enhanced
                // otherwise.
                if (districtExtensionPriority > 0)
                {
                    if (curentHeight <= heightDifference - 2)
                    {
                        districtSeparations[i] = DistrictSeparationType.None;
                    }
                    else
                    {
                        var checkRoad = DoesARoadPassInDistrictTo(district, neighbourPosition);
                        districtSeparations[i] = checkRoad ? DistrictSeparationType.CliffBasic : DistrictSeparationType.CliffEnhanced;
                    }
                }
                else
                {
                    // Priority 0 or -1 at the city edge: no separation when the tile does not
                    // report the flag, otherwise a battlement unless a road passes through this
                    // edge. With a null service this goes to the road check.
                    if (worldPositionningService != null && !worldPositionningService.IsConstructible(district.WorldPosition, WorldPositionning.PreventsDistrictTypeExtensionConstruction))
                    {
                        districtSeparations[i] = DistrictSeparationType.None;
                    }
                    else
                    {
                        var checkRoad = DoesARoadPassInDistrictTo(district, neighbourPosition);
                        districtSeparations[i] = checkRoad ? DistrictSeparationType.None : DistrictSeparationType.Battlement;
                    }
                }
            }
            else
            {
                // The neighbour is classified with the same priority table as this district.
                int neighbourDistrictExtensionPriority = -1;
                switch (neighbourDistrict.Type)
                {
                    case DistrictType.Exploitation:
                        neighbourDistrictExtensionPriority = 0;
                        break;
                    case DistrictType.Center:
                    case DistrictType.Extension:
                        neighbourDistrictExtensionPriority = 1;
                        break;
                    case DistrictType.Improvement:
                        neighbourDistrictExtensionPriority = 0;
                        if (worldPositionningService != null && worldPositionningService.IsConstructible(neighbourDistrict.WorldPosition, WorldPositionning.PreventsDistrictTypeExtensionConstruction))
                        {
                            neighbourDistrictExtensionPriority = 1;
                        }
                        break;
                }

                // Walls are drawn only toward neighbours of priority 0. Neighbours of priority 1
                // or -1 always give None.
                if (neighbourDistrictExtensionPriority == 0)
                {
                    // A priority-1 district facing a priority-0 neighbour gets a cliff battlement
                    // when the neighbour stands at least two height steps higher. Otherwise it
                    // gets the same road-dependent cliff as at the city edge.
                    if (districtExtensionPriority > 0)
                    {
                        if (curentHeight <= heightDifference - 2)
                        {
                            districtSeparations[i] = DistrictSeparationType.CliffBattlement;
                        }
                        else
                        {
                            var checkRoad = DoesARoadPassInDistrictTo(district, neighbourPosition);
                            districtSeparations[i] = checkRoad ? DistrictSeparationType.CliffBasic : DistrictSeparationType.CliffEnhanced;
                        }
                    }
                    else
                    {
                        // Between two low-priority districts, a wall appears only when exactly one
                        // of the two tiles reports the flag; two trues or two falses give None.
                        // Without a service, different stays false.
                        bool different = false;
                        if (worldPositionningService != null)
                        {
                            var districtExtensionPrevent = worldPositionningService.IsConstructible(district.WorldPosition, WorldPositionning.PreventsDistrictTypeExtensionConstruction);
                            var neighbourDistrictExtensionPrevent = worldPositionningService.IsConstructible(neighbourDistrict.WorldPosition, WorldPositionning.PreventsDistrictTypeExtensionConstruction);
                            different = districtExtensionPrevent ^ neighbourDistrictExtensionPrevent;
                        }

                        if (different)
                        {
                            var checkRoad = DoesARoadPassInDistrictTo(district, neighbourPosition);
                            districtSeparations[i] = checkRoad ? DistrictSeparationType.None : DistrictSeparationType.Battlement;
                        }
                        else
                        {
                            districtSeparations[i] = DistrictSeparationType.None;
                        }
                    }
                }
                else
                {
                    districtSeparations[i] = DistrictSeparationType.None;
                }
            }
        }
    }
    /// <summary>
    /// Returns true when a ground road on the city's cadastral map has two consecutive positions
    /// equal to this tile and the neighbour, in either order. Only the part of the road nearest the
    /// city center is scanned. A missing city, map or road list gives false.
    /// </summary>
    private static bool DoesARoadPassInDistrictTo(District district, WorldPosition neighbourPosition)
    {
        if (district.City == null) return false;
        if (district.City.CadastralMap == null) return false;
        var cadastralMap = district.City.CadastralMap;
        if (cadastralMap.Roads == null) return false;
        Cyrotor.Unity.Game.IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<Cyrotor.Unity.Game.IGameService>();
        Game game = gameService.Game as Game;
        Diagnostics.Assert(game != null);
        ICadasterService cadastreService = game.GetService<ICadasterService>();
        Diagnostics.Assert(cadastreService != null);

        for (int r = 0; r < cadastralMap.Roads.Count; r++)
        {
            // Negative road indices are skipped, as are roads the cadastre service cannot resolve
            // and roads whose movement capacity is not Ground.
            if (cadastralMap.Roads[r] < 0) continue;
            var road = cadastreService[cadastralMap.Roads[r]];
            if (road == null) continue;
            if (road.PathfindingMovementCapacity != PathfindingMovementCapacity.Ground) continue;
            int roadLengthTotal = road.WorldPositions.Length;
            // Scans at most one position per district plus the center. A 10-tile road in a city of
            // 3 districts checks positions 0 to 3, that is 3 consecutive pairs.
            int roadLength = Math.Min(roadLengthTotal, district.City.Districts.Count+1); // Prevent pathpass outside of the city

            // A road that starts at the city center is walked forward from index 0. Otherwise it
            // is expected to end at the center and is walked backward from its last index, so both
            // cases scan the stretch next to the city.
            if (road.WorldPositions[0] == district.City.WorldPosition)
            {
                for (int p = 0; p + 1 < roadLength; p++)
                {
                    var b1 = road.WorldPositions[p];
                    var b2 = road.WorldPositions[p + 1];
                    if ((b1 == district.WorldPosition && b2 == neighbourPosition) || (b2 == district.WorldPosition && b1 == neighbourPosition))
                        return true;
                }
            }
            else
            {
                int end = roadLengthTotal - 1;
                Diagnostics.Assert(road.WorldPositions[end] == district.City.WorldPosition);

                // With end 9 and roadLength 4, the pairs (9,8), (8,7) and (7,6) are checked.
                for (int p = 0; p + 1 < roadLength; p++)
                {
                    var b1 = road.WorldPositions[end - p];
                    var b2 = road.WorldPositions[end - p - 1];
                    if ((b1 == district.WorldPosition && b2 == neighbourPosition) || (b2 == district.WorldPosition && b1 == neighbourPosition))
                        return true;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Attaches the world entity.
    /// </summary>
    private void Attach()
    {
        // Parents this object under the world patch that holds its tile, moves it to that tile's
        // 3D position and dirties the patch. With no patch, the error is logged and the object
        // stays unparented with no invalidation.
        WorldPatch worldPatch = this.GlobalPositionningService.GetWorldPatch(this.WorldPosition);
        if (worldPatch == null)
        {
            Cyrotor.Diagnostics.LogError(string.Format("Invalid null world patch for world position '{0}'.", this.WorldPosition.ToString()));
            return;
        }

        base.transform.parent = worldPatch.RootedTransform;

        // Compute the district position and set it.
        Vector3 position = this.GlobalPositionningService.Get3DPosition(this.WorldPosition);
        base.transform.position = position;
        InvalidatePatch(true, true);
    }

    /// <summary>
    /// Refreshes the tooltip on every call. It then maps the district-type prefab and rebuilds the
    /// type visuals only when the mapped prefab differs from the cached one.
    /// </summary>
    private void CreateOrRegenerateDistrictTypeIFN(float animationTime = 5f)
    {
       InterpreterContext context = new InterpreterContext(null);

       // Tooltip class and content start from the district type. A wonder tag overrides them, and
       // a Camp district overrides them again because that check runs last.
       this.CursorTarget.EditableTooltipClass = "District";
       this.CursorTarget.EditableTooltipContent = this.District.Type.ToString();
       if (this.district.SimulationObject.Tags.Contains(DistrictImprovementDefinition.ReadOnlyWonderClass))
       {
          this.CursorTarget.EditableTooltipClass = "District.Wonder";
          this.CursorTarget.EditableTooltipContent = this.district.GetDescriptorNameFromType("DistrictImprovementWonder");
       }

       if (district.Type == DistrictType.Camp)
       {
         this.CursorTarget.EditableTooltipClass = "District.Camp";
         this.CursorTarget.EditableTooltipContent = this.district.GetDescriptorNameFromType(Camp.ReadOnlyDescriptorType);
       }

       // An infected city keeps the look of its last non-infected owner's faction. Every
       // occurrence of "Affinity" is removed from the name before it is registered for prefab
       // mapping.
       string factionMapping = this.District.Empire.Faction.Affinity.Name;
        if (this.city.IsInfected)
        {
            factionMapping = this.city.LastNonInfectedOwner.Faction.Affinity.Name;
        }

        context.SimulationObject = this.District.SimulationObject;
        context.Register("AffinityName", factionMapping.Replace("Affinity", string.Empty));
        GameObject prefab = this.WorldEntityMappingService.GetPrefab(this.District, "WorldDistrict", context);
        // The asset path is read straight after GetPrefab because it reports the last object the
        // mapping service handled.
        string prefabPath = this.WorldEntityMappingService.LastInstanciedObjectAssetPath();

        // An unchanged prefab skips the rebuild, so repeated descriptor and level events do not
        // recreate identical visuals. This also returns when both the mapped and the cached prefab
        // are null.
        if (prefab == this.districtTypeObjectPrefab)
            return;

        if (this.districtTypeObject != null)
            DestroyDistrictType();
        Diagnostics.Assert(this.districtTypeObject == null);
        Diagnostics.Assert(this.districtTypeObjectPrefab == null);

        Diagnostics.Assert(this.worldEntityHelperContentDistrictType == null || this.worldEntityHelperContentDistrictType.Empty);

        // A null mapping result leaves the district with no type object once the old one has been
        // destroyed.
        if (prefab == null)
            return;

        this.districtTypeObjectPrefab = prefab;
        this.districtTypeObject = UnityEngine.Object.Instantiate(this.districtTypeObjectPrefab) as GameObject;
        Diagnostics.Assert(this.districtTypeObject != null);
        Diagnostics.Assert(prefabPath != null && prefabPath != string.Empty);
        this.districtTypeObject.name = this.WorldEntityMappingService.LastInstanciedObjectAssetName();

        this.districtTypeObject.transform.parent = base.transform;
        this.districtTypeObject.transform.localPosition = Vector3.zero;
        this.districtTypeObject.transform.localRotation = Quaternion.identity;

        // For an improvement whose constructible implements IDistrictImprovementWithOrientation,
        // an orientation is derived from the region and world parameters. The whole district
        // transform is rotated to it, not only the type object.
        if (this.District.Type == DistrictType.Improvement)
        {
            SimulationDescriptor descriptor = this.District.GetDescriptorFromType("DistrictImprovement");
            if (descriptor != null)
            {
                IDatabase<DepartmentOfIndustry.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfIndustry.ConstructibleElement>(false);
                if (database != null)
                {
                    DepartmentOfIndustry.ConstructibleElement constructibleElement;
                    if (database.TryGetValue(descriptor.Name, out constructibleElement) && constructibleElement is IDistrictImprovementWithOrientation)
                    {
                        Cyrotor.Unity.Game.IGameService gameService = Services.GetService<Cyrotor.Unity.Game.IGameService>();
                        if (gameService != null && gameService.Game != null)
                        {
                            IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
                            if (worldPositionningService != null)
                            {
                                Region region = worldPositionningService.GetRegion(this.WorldPosition);
                                this.WorldOrientation = (constructibleElement as IDistrictImprovementWithOrientation).GetOrientation(region, this.WorldPosition, worldPositionningService.World.WorldParameters);
                                base.transform.localRotation = this.WorldOrientation.ToQuaternion();
                            }
                        }
                    }
                }
            }
        }

        if (this.worldEntityHelperContentDistrictType == null)
        {
            this.worldEntityHelperContentDistrictType = new WorldEntityHelper.WorldEntityHelperContent();
        }

        // Falls back to faction name plus object name as the species key when the mapping service
        // reported no asset path.
        string species = (prefabPath == null || prefabPath == string.Empty) ? factionMapping + '/' + districtTypeObject.name : prefabPath;
        // Mask passed to the mesh helper according to type; types not listed, such as Camp, keep
        // the default of 2.
        int primitiveMask = 2;
        switch (this.District.Type)
        {
            case DistrictType.Center:
                primitiveMask = 1;
                break;
            case DistrictType.Improvement:
                primitiveMask = 1;
                break;
            case DistrictType.Exploitation:
                primitiveMask = 16;
                break;
            case DistrictType.Extension:
                primitiveMask = 2;
                break;
        }
        WorldEntityHelper.CombinesMeshOrInstanciateIFP(
            species,
            this.districtTypeObject,
            this.WorldPosition,
            primitiveMask,
            PrimitiveLayerMask.WorldDistrict,
            PrimitiveLayerMask.WorldDistrictFx,
            this.worldEntityHelperContentDistrictType);
        // The new mesh animates in over animationTime, passing false where removals pass true, and
        // is then made visible.
        this.worldEntityHelperContentDistrictType.LaunchAnimationGOTEffectIFN(animationTime, false, base.transform.position.y);
        this.worldEntityHelperContentDistrictType.SetVisible(true);
    }

    /// <summary>
    /// Animates out and clears the type mesh content but keeps the content object for reuse. The
    /// prefab cache is reset with the instance, so the next CreateOrRegenerateDistrictTypeIFN call
    /// rebuilds.
    /// </summary>
    private void DestroyDistrictType(float animationTime = 1f)
    {
        if (worldEntityHelperContentDistrictType != null)
        {
            this.worldEntityHelperContentDistrictType.LaunchAnimationGOTEffectIFN(animationTime, true, base.transform.position.y);
            this.worldEntityHelperContentDistrictType.Clear();
        }

        if (this.districtTypeObject != null)
        {
            UnityEngine.Object.DestroyImmediate(this.districtTypeObject);
            this.districtTypeObject = null;
            this.districtTypeObjectPrefab = null;
        }
    }

    /// <summary>
    /// Clears the instance and its prefab together; CreateInfectedTypeObject instantiates only
    /// while the instance is null.
    /// </summary>
    private void DestroyInfectedTypeObject()
    {
        if (this.districtInfectedObject != null)
        {
            UnityEngine.Object.DestroyImmediate(this.districtInfectedObject);
            this.districtInfectedObject = null;
            this.districtInfectedObjectPrefab = null;
        }
    }

    /// <summary>
    /// A siege starting or ending changes which fences are needed, so separations are recomputed
    /// without forcing unchanged walls to rebuild.
    /// </summary>
    private void City_CitySiegeChange(object sender, System.EventArgs e)
    {
        this.RegenerateDistrictSeparation(false, 2.5f);
    }

    /// <summary>
    /// A non-infected owner removes the infected decoration, remaps the type prefab for the new
    /// faction and forces every wall to rebuild, since unchanged types would otherwise keep the old
    /// faction's meshes. An infected city only gets the decoration. The boundary is recolored in
    /// both cases.
    /// </summary>
    private void City_CityOwnerChange(object sender, System.EventArgs e)
    {
        if (!this.city.IsInfected)
        {
            if (this.districtInfectedObject != null)
            {
                this.DestroyInfectedTypeObject();
            }
            this.CreateOrRegenerateDistrictTypeIFN();
            this.RegenerateDistrictSeparation(true, 2.5f);
        }
        else
        {
            this.CreateInfectedTypeObject();
        }
        if (this.cityBoundaryObject != null)
        {
            this.RegenerateCityBoundary();
        }
    }

    /// <summary>
    /// Roads decide between open edges and walls, so a cadastral change recomputes the separations.
    /// </summary>
    private void City_CityCadastralChange(object sender, EventArgs e)
    {
        this.RegenerateDistrictSeparation(false, 2.5f);
    }

    /// <summary>
    /// An added or removed district changes both the boundary outline and which tiles are
    /// neighbours.
    /// </summary>
    private void City_CityDistrictCollectionChange(object sender, CollectionChangeEventArgs args)
    {
        if (this.cityBoundaryObject != null)
        {
            this.RegenerateCityBoundary();
        }

        // Update the separation meshes to match potential new neighbours.
        this.RegenerateDistrictSeparation(false, 2.5f);
    }

    /// <summary>
    /// A descriptor change can change the mapped prefab. Only the second patch flag is dirtied
    /// here, not Buildings.
    /// </summary>
    private void District_DescriptorCollectionChanged(object sender, CollectionChangeEventArgs e)
    {
        this.CreateOrRegenerateDistrictTypeIFN();
        this.RegenerateDistrictSeparation(false, 2.5f);
        this.InvalidatePatch(false, true);
    }

    /// <summary>
    /// Handled exactly like a descriptor change.
    /// </summary>
    private void District_LevelChanged(object sender, EventArgs e)
    {
        this.CreateOrRegenerateDistrictTypeIFN();
        this.RegenerateDistrictSeparation(false, 2.5f);
        this.InvalidatePatch(false, true);
    }

    /// <summary>
    /// Only the district on the city's center tile builds the boundary. The boundary is lifted
    /// slightly above the district origin and drawn immediately.
    /// </summary>
    private void CreateCityBoundaryIFN()
    {
        // only for city's capital
        Diagnostics.Assert(this.city != null && this.city == this.District.City);
        if (this.WorldPosition != this.city.WorldPosition)
        {
            return;
        }

        this.cityBoundaryObject = (GameObject)UnityEngine.Object.Instantiate(this.cityBoundaryPrefab);
        this.cityBoundaryObject.transform.parent = base.transform;
        this.cityBoundaryObject.transform.localPosition = new Vector3(0f, 0.03f, 0f);
        this.RegenerateCityBoundary();
    }

    /// <summary>
    /// Recomputes the separation type of every direction, then updates two layers. Siege fences are
    /// created per direction while the city is besieged and destroyed once it is not. Walls are
    /// rebuilt only for directions whose type changed, unless forceRegeneration is true.
    /// </summary>
    private void RegenerateDistrictSeparation(bool forceRegeneration, float animationTime = 2.5f)
    {
        global::Cyrotor.Unity.View.IViewService viewService = Services.GetService<global::Cyrotor.Unity.View.IViewService>();
        WorldView worldView = viewService.CurrentView as WorldView;

        // The mapping service used for instantiation here comes from the current world view
        // technique, not from the property stored at Ignite.
        IWorldEntityMappingService worldEntityMappingService = worldView.CurrentWorldViewTechnique.GetService<IWorldEntityMappingService>();
        Diagnostics.Assert(worldEntityMappingService != null);

        Cyrotor.Unity.Game.IGameService gameService = Services.GetService<Cyrotor.Unity.Game.IGameService>();
        Diagnostics.Assert(gameService != null);

        IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
        Diagnostics.Assert(worldPositionningService != null);

        // After the swap, previous holds the last result and the old previous array is overwritten
        // with the new one. On the first call previous still holds default values, so every
        // direction with a non-default type is built.
        DistrictSeparationType[] bufferDistrictSeparationType = this.previousDistrictSeparationType;
        this.previousDistrictSeparationType = this.currentDistrictSeparationType;
        this.currentDistrictSeparationType = bufferDistrictSeparationType;
        FillDistrictSeparations(this.District, worldPositionningService, this.currentDistrictSeparationType);

        InterpreterContext interpreterContext = new InterpreterContext(this.District.SimulationObject);

        // fence starts true for any besieged city and is cleared by the first besieging army in
        // the city's region that is not privateers. It stays true when every such army is
        // privateers, or when none carries the besieger tag. While true, the visuals use privateer
        // names and color.
        bool hasBesiegingEmpire = (this.District.City.BesiegingEmpire != null);
        {
            bool fence = false;
            Color ressourceColor = Color.black;
            if (hasBesiegingEmpire)
            {
                interpreterContext.Register("BesiegingAffinityMapping", this.District.City.BesiegingEmpire.Faction.AffinityMapping.Name.ToString().Replace("AffinityMapping", string.Empty));
                interpreterContext.Register("BesiegingAffinity", this.District.City.BesiegingEmpire.Faction.Affinity.Name.ToString().Replace("Affinity", string.Empty));
                ressourceColor = this.District.City.BesiegingEmpire.Color;
                fence = true;

                DepartmentOfDefense doD = this.District.City.BesiegingEmpire.GetAgency<DepartmentOfDefense>();
                // Handle privateers
                foreach (Army army in doD.Armies)
                {
                    // Armies of the besieging empire outside the city's region, or without the
                    // besieger status tag, do not count.
                    short regionIndex = worldPositionningService.GetRegionIndex(army.WorldPosition);
                    if (regionIndex != this.District.City.Region.Index)
                    {
                        continue;
                    }

                    bool isSieging = army.SimulationObject.Tags.Contains(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName);
                    if (!isSieging)
                    {
                        continue;
                    }

                    if (!army.IsPrivateers)
                    {
                        fence = false;
                        break;
                    }
                }

                if (fence)
                {
                    interpreterContext.Register("BesiegingAffinityMapping", "Privateers");
                    interpreterContext.Register("BesiegingAffinity", "Privateers");
                    ressourceColor = Game.PrivateersColor;
                }
            }

            for (int i = 0; i < (int)WorldOrientation.Count; i++)
            {
                if (hasBesiegingEmpire)
                {
                    if (this.siegeFenceGameObjects == null)
                    {
                        this.siegeFenceGameObjects = new GameObject[(int)WorldOrientation.Count];
                    }

                    // Fence pieces are placed only along directions whose separation is one of the
                    // three battlement kinds.
                    bool hasFenceOnThisDirection = (this.currentDistrictSeparationType[i] == DistrictSeparationType.Battlement) ||
                                                   (this.currentDistrictSeparationType[i] == DistrictSeparationType.BattlementDoor) ||
                                                   (this.currentDistrictSeparationType[i] == DistrictSeparationType.CliffBattlement);
                    // An existing fence group is kept as it is, even if the separation type
                    // changes, until the siege ends and the other branch destroys it. The group is
                    // stored even when no pieces were instantiated.
                    if (this.siegeFenceGameObjects[i] == null)
                    {
                        if (hasFenceOnThisDirection)
                        {
                            // Previous orientation around the hexagon: i = 0 gives 5, and i = 3
                            // gives 2.
                            int nextOrientation = (i + 5) % 6;
                            WorldPosition wp1 = worldPositionningService.GetNeighbourTile(this.District.WorldPosition, (WorldOrientation)i, 1);
                            WorldPosition wp2 = worldPositionningService.GetNeighbourTile(this.District.WorldPosition, (WorldOrientation)nextOrientation, 1);
                            // Each fence piece is offset vertically by the altitude difference
                            // between its neighbour tile and this tile.
                            float cellHeight = transform.position.y;
                            float cellHeigth1 = this.GlobalPositionningService.GetAltitudeFromAbsoluteWorldPosition(this.GlobalPositionningService.GetAbsoluteWorldPosition2D(wp1));
                            float cellHeigth2 = this.GlobalPositionningService.GetAltitudeFromAbsoluteWorldPosition(this.GlobalPositionningService.GetAbsoluteWorldPosition2D(wp2));

                            GameObject group = new GameObject("WorldDistrict.Siege");
                            GameObject child1 = null;
                            GameObject child2 = null;
                            GameObject child3 = null;

                            bool nextHasFenceOnThisDirection = (this.currentDistrictSeparationType[nextOrientation] == DistrictSeparationType.Battlement) ||
                                                               (this.currentDistrictSeparationType[nextOrientation] == DistrictSeparationType.BattlementDoor) ||
                                                               (this.currentDistrictSeparationType[nextOrientation] == DistrictSeparationType.CliffBattlement);
                            if (hasFenceOnThisDirection)
                            {
                                // Two fence pieces appear only when the next orientation is fenced
                                // too; a banner is added when at least one piece exists.
                                if (nextHasFenceOnThisDirection)
                                {
                                    child1 = worldEntityMappingService.Instantiate(this.District, "WorldDistrict.Siege", interpreterContext);
                                    child2 = worldEntityMappingService.Instantiate(this.District, "WorldDistrict.Siege", interpreterContext);
                                }
                            }
                            if (child1 != null || child2 != null)
                            {
                                child3 = worldEntityMappingService.Instantiate(this.District, "Banner", interpreterContext);
                            }

                            group.transform.parent = base.transform;
                            group.transform.localPosition = Vector3.zero;
                            // The group turns -60 degrees per direction, so i = 2 gives -120
                            // degrees about the up axis. The pieces are placed in the group's
                            // local frame.
                            group.transform.rotation = Quaternion.AngleAxis(-60f * i, Vector3.up);
                            // b points twice the apothem along local x, and a has length twice the
                            // apothem because (-0.5, -0.866) is a unit direction. child1 sits a
                            // quarter and child2 three quarters of the way along a from b.
                            Vector3 a = new Vector3(-0.5f, 0.0f, -0.866025388f) * 2f * Cyrotor.Unity.Math.Hexagon.One.Apothem;
                            Vector3 b = new Vector3(2f * Cyrotor.Unity.Math.Hexagon.One.Apothem, 0f, 0f);

                            if (child1 != null)
                            {
                                child1.transform.parent = group.transform;
                                child1.transform.localPosition = b + a * 0.25f + new Vector3(0f, cellHeigth1 - cellHeight, 0f);
                                child1.transform.localRotation = Quaternion.AngleAxis(30, Vector3.up);
                            }
                            if (child2 != null)
                            {
                                child2.transform.parent = group.transform;
                                child2.transform.localPosition = b + a * 0.75f + new Vector3(0f, cellHeigth2 - cellHeight, 0f);
                                child2.transform.localRotation = Quaternion.AngleAxis(30, Vector3.up);
                            }
                            if (child3 != null)
                            {
                               child3.transform.parent = group.transform;
                               child3.transform.localPosition = b;
                               // The banner takes identity as its world rotation, so the group's
                               // turn does not rotate it.
                               child3.transform.rotation = Quaternion.identity;
                            }

                            // Tints the pieces with the besieger's color, or with the privateers
                            // color when fence stayed true.
                            SetFactionColor(group, ressourceColor);

                            this.siegeFenceGameObjects[i] = group;
                        }
                    }
                }
                else
                {
                    // With no besieger, any fence left in this direction is destroyed.
                    if (this.siegeFenceGameObjects != null && this.siegeFenceGameObjects[i] != null)
                    {
                        GameObject.DestroyImmediate(this.siegeFenceGameObjects[i]);
                        this.siegeFenceGameObjects[i] = null;
                    }
                }

                // A wall is rebuilt only when its type differs from the previous pass or a rebuild
                // is forced, for example after an owner change.
                if ((this.currentDistrictSeparationType[i] != this.previousDistrictSeparationType[i]) || (forceRegeneration))
                {
                    // The old wall mesh animates out and is cleared before its GameObject is
                    // destroyed.
                    if (this.worldEntityHelperContentBattlement[i] != null)
                    {
                        WorldEntityHelper.WorldEntityHelperContent oldContent = this.worldEntityHelperContentBattlement[i];
                        oldContent.LaunchAnimationGOTEffectIFN(1f, true, base.transform.position.y);
                        oldContent.Clear();
                        this.worldEntityHelperContentBattlement[i] = null;
                    }

                    if (this.battlementGameObjects[i] != null)
                    {
                        GameObject.DestroyImmediate(this.battlementGameObjects[i]);
                        this.battlementGameObjects[i] = null;
                    }

                    // A None type leaves the direction empty once the old wall has been removed.
                    if (this.currentDistrictSeparationType[i] != DistrictSeparationType.None)
                    {
                        if (this.worldEntityHelperContentBattlement[i] == null)
                        {
                            this.worldEntityHelperContentBattlement[i] = new WorldEntityHelper.WorldEntityHelperContent();
                        }

                        WorldEntityHelper.WorldEntityHelperContent currentContent = this.worldEntityHelperContentBattlement[i];

                        GameObject battlementGameObject = null;
                        // The separation type, faction mapping and simulation object are
                        // registered so the mapping picks the wall prefab for this type and
                        // faction. The infected rule is the same as in
                        // CreateOrRegenerateDistrictTypeIFN.
                        interpreterContext.Register("DistrictSeparationType", this.currentDistrictSeparationType[i].ToString());
                        string factionMapping = this.District.Empire.Faction.Affinity.Name;
                        if (this.city.IsInfected)
                        {
                            factionMapping = this.city.LastNonInfectedOwner.Faction.Affinity.Name;
                        }

                        interpreterContext.SimulationObject = this.District.SimulationObject;
                        interpreterContext.Register("AffinityName", factionMapping.Replace("Affinity", string.Empty));
                        // If instantiation yields null, the entry stays null and the new content
                        // object remains empty.
                        battlementGameObject = worldEntityMappingService.Instantiate(this.District, "WorldDistrict.Separation", interpreterContext);
                        string prefabPath = this.WorldEntityMappingService.LastInstanciedObjectAssetPath();
                        this.battlementGameObjects[i] = battlementGameObject;
                        this.currentDistrictSeparationType[i] = this.currentDistrictSeparationType[i];

                        if (battlementGameObject != null)
                        {
                            Diagnostics.Assert(prefabPath != null && prefabPath != string.Empty);
                            battlementGameObject.transform.parent = base.transform;
                            battlementGameObject.transform.localPosition = Vector3.zero;
                            // Uses the same -60 degrees per direction world rotation as the fence
                            // groups.
                            battlementGameObject.transform.rotation = Quaternion.AngleAxis(-60f * i, Vector3.up);

                            // Uses the reported asset path as species, or faction plus object name
                            // when the path is empty.
                            string species = (prefabPath == string.Empty) ? factionMapping + '/' + battlementGameObject.name : prefabPath;
                            WorldEntityHelper.CombinesMeshOrInstanciateIFP(
                                species,
                                battlementGameObject,
                                this.WorldPosition,
                                16,
                                PrimitiveLayerMask.WorldDistrict,
                                PrimitiveLayerMask.WorldDistrictFx,
                                currentContent);
                            currentContent.LaunchAnimationGOTEffectIFN(animationTime, false, base.transform.position.y);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Yields the District this object represents, which is null after Release. Converting a null
    /// reference throws, because the member is read unguarded.
    /// </summary>
    public static implicit operator District(WorldDistrict worldDistrict)
    {
        return worldDistrict.District;
    }

    /// <summary>
    /// Draws the city outline over the tiles of all its districts, around the center tile, tinted
    /// with the owning empire's color. Nothing is drawn if the boundary prefab lacks the renderer.
    /// </summary>
    private void RegenerateCityBoundary()
    {
        Diagnostics.Assert(this.cityBoundaryObject != null);
        var hexRenderer = this.cityBoundaryObject.GetComponent<WorldAreaHexagonRenderer>();
        Diagnostics.Assert(hexRenderer != null);
        if (hexRenderer == null) return;

        Diagnostics.Assert(this.city != null && this.city == this.District.City);
        Color factionColor = this.city.Empire.Color;

        var positions = new List<WorldPosition>();
        foreach (var d in this.city.Districts)
        {
            positions.Add(d.WorldPosition);
        }

        hexRenderer.SetColor(factionColor);
        hexRenderer.SetWorldArea(positions, this.city.WorldPosition, this.GlobalPositionningService);
        hexRenderer.SetMaterialSelectionStatus(false, true, true);
        hexRenderer.SetOnDestroyLaunchAutokillAnimation(0.5f);
    }


    /// <summary>
    /// Picks a random prefab: from the exploitation pool for Exploitation districts when that pool
    /// is non-empty, otherwise from the district pool. When both are empty, the prefab field keeps
    /// its earlier value.
    /// </summary>
    private void CreateInfectedTypeObject()
    {
        int randomIndex = 0;
        if (this.District.Type == DistrictType.Exploitation && this.infectedExplotationPrefabs.Length > 0)
        {
            // Random.Range with integers excludes the upper bound, so 3 prefabs give an index from
            // 0 to 2.
            randomIndex = UnityEngine.Random.Range(0, this.infectedExplotationPrefabs.Length);
            this.districtInfectedObjectPrefab = this.infectedExplotationPrefabs[randomIndex];
        }
        else if (this.infectedDistrictPrefabs.Length > 0)
        {
            randomIndex = UnityEngine.Random.Range(0, this.infectedDistrictPrefabs.Length);
            this.districtInfectedObjectPrefab = this.infectedDistrictPrefabs[randomIndex];
        }

        // Instantiates only when no infected object exists. Repeated calls keep the current
        // instance, even though the prefab field may have been overwritten.
        if (this.districtInfectedObjectPrefab != null && this.districtInfectedObject == null)
        {
            this.districtInfectedObject = UnityEngine.Object.Instantiate(this.districtInfectedObjectPrefab) as GameObject;
            this.districtInfectedObject.transform.parent = base.transform;
            this.districtInfectedObject.transform.localPosition = Vector3.zero;
            this.districtInfectedObject.transform.localRotation = Quaternion.identity;
        }
    }
    
    private void WorldDistrict_BoosterCollectionChange(object sender, BoosterCollectionChangeEventArgs e)
    {
        // Null boosters, invalid GUIDs, empty names and boosters aimed at another city are
        // ignored. The target check matters because the handler listens to the whole empire's
        // booster collection.
        if (e.Booster == null)
        {
            return;
        }
        if (!e.Booster.GUID.IsValid || StaticString.IsNullOrEmpty(e.Booster.Name))
        {
            return;
        }
        if (this.city == null || e.Booster.TargetGUID != this.city.GUID)
        {
            return;
        }
        // Each booster visual is a child named after its booster; this name lookup decides whether
        // Add creates one and whether Remove finds one.
        Transform boosterTransform = base.transform.FindChild(e.Booster.Name);
        switch (e.Action)
        {
            case BoosterCollectionChangeAction.Add:
                // Add does nothing when a child with that name already exists or no mapping
                // service is set.
                if (boosterTransform == null && this.WorldEntityMappingService != null)
                {
                    GameObject gameObject = this.WorldEntityMappingService.Instantiate(e.Booster, "WorldBooster", null) as GameObject;
                    if (gameObject != null)
                    {
                        gameObject.name = e.Booster.Name;
                        gameObject.transform.parent = base.Transform;
                        gameObject.transform.localPosition = Vector3.zero;
                        gameObject.transform.localRotation = Quaternion.identity;
                    }
                }
                break;
            case BoosterCollectionChangeAction.Remove:
                // With particle systems and a destroyer component present, emission is switched
                // off and the break leaves the switch, so that component removes the object.
                // Otherwise the object is destroyed immediately.
                if (boosterTransform != null)
                {
                    ParticleSystem[] particleSystems = boosterTransform.gameObject.GetComponentsInChildren<ParticleSystem>();
                    if (particleSystems != null && particleSystems.Length > 0)
                    {
                        DestroyObjectOnParticlesExhaustion destroyer = boosterTransform.GetComponent<DestroyObjectOnParticlesExhaustion>();
                        if (destroyer != null)
                        {
                            for (int i = 0; i < particleSystems.Length; i++)
                            {
                                // The emission module is a struct copied to a local; setting
                                // enabled on it still changes the particle system it came from.
                                ParticleSystem.EmissionModule emissionModule = particleSystems[i].emission;
                                emissionModule.enabled = false;
                            }
                            // destroyer will take care of the rest.
                            break;
                        }
                    }

                    GameObject gameObject = boosterTransform.gameObject;
                    UnityEngine.Object.DestroyImmediate(gameObject);
                }
                break;
        }
    }

}
