/*
 * Draws a coloured hexagon outline around a fortress on the world map once the fortress has an
 * occupant. Start waits for the attached point of interest to receive its game entity. It then
 * finds the fortress at that position through the region's naval empire agency, subscribes to
 * occupant changes and builds or refreshes the outline. The outline child object is created the
 * first time an occupant exists and is reused afterwards. Each refresh either recolours and
 * redraws it or clears it when the occupant is gone, and Destroy unsubscribes and frees the
 * outline mesh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity.AI.BehaviorTree;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.View;

public class WorldCitadelHexaBorder : MonoBehaviour
{
    #region Attributes

    [SerializeField]
    GameObject fortressBoundaryPrefab;

    WorldPosition worldPosition;

    GameObject fortressBoundaryObject;

    Fortress fortress;

    IGlobalPositionningService globalPositionningService;

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Runs as a coroutine so it can wait frame by frame for the point of interest to be linked. A
    /// wrong entity type or a missing fortress throws before any event subscription is made.
    /// </summary>
    public IEnumerator Start()
    {
        var viewService = Services.GetService<IViewService>();
        Diagnostics.Assert(viewService != null);
        var landViewer = (viewService.CurrentView as WorldView);
        Diagnostics.Assert(landViewer != null);

        this.globalPositionningService = landViewer.CurrentWorldViewTechnique.Services.GetService<IGlobalPositionningService>();
        Diagnostics.Assert(this.globalPositionningService != null);

        var worldCityBoundary = transform.GetComponent<WorldPointOfInterest>();
        Diagnostics.Assert(worldCityBoundary != null);

        // Yields one frame per pass with no timeout, so the coroutine keeps waiting for as long as
        // the entity stays null.
        while (worldCityBoundary.GameEntity == null)
        {
            yield return null;
        }

        var pointOfInterest = worldCityBoundary.GameEntity as PointOfInterest;
        if (pointOfInterest == null)
        {
            throw new InvalidOperationException(string.Format("The game entity is not a {0} but a {1}.", typeof(PointOfInterest), worldCityBoundary.GameEntity.GetType()));
        }

        this.worldPosition = pointOfInterest.WorldPosition;
        var council = pointOfInterest.Region.NavalEmpire.GetAgency<PirateCouncil>();
        this.fortress = council.GetFortressAt(pointOfInterest.WorldPosition);

        if (this.fortress == null)
        {
            throw new InvalidOperationException("Unable to find a suitable fortress for this component");
        }

        // Subscribing before the first build lets later occupant changes reuse the same
        // create-or-refresh path.
        this.fortress.OccupantChange += this.OnFortressOccupantChange;
        CreateOrRegenerateFortressBoundaryIFN();
    }

    /// <summary>
    /// Fields are nulled after use, so a second call skips both blocks.
    /// </summary>
    public void Destroy()
    {
        if (fortressBoundaryObject)
        {
            var meshFilter = this.fortressBoundaryObject.GetComponent<MeshFilter>();
            // The mesh is detached from the filter before it is destroyed; passing true to
            // DestroyImmediate also allows asset destruction.
            var previousMeshFilter = meshFilter.mesh;
            meshFilter.mesh = null;
            UnityEngine.Object.DestroyImmediate(previousMeshFilter, true);
            this.fortressBoundaryObject = null;
        }

        if (this.fortress != null)
        {
            this.fortress.OccupantChange -= this.OnFortressOccupantChange;
            this.fortress = null;
        }

        this.globalPositionningService = null;
    }

    #endregion
    #region Private and protected methods

    private void OnFortressOccupantChange(object sender, object e)
    {
        CreateOrRegenerateFortressBoundaryIFN();
    }

    /// <summary>
    /// Creates the outline object only when none exists and the fortress has an occupant. Once
    /// created, the object is kept even if the occupant later becomes null, and the refresh then
    /// clears it instead of destroying it.
    /// </summary>
    private void CreateOrRegenerateFortressBoundaryIFN()
    {
        if (this.fortressBoundaryObject == null &&
            this.fortress.Occupant != null)
        {
            this.fortressBoundaryObject = GameObject.Instantiate(this.fortressBoundaryPrefab) as GameObject;
            this.fortressBoundaryObject.transform.parent = transform;
            // Lifts the outline 0.03 units above the point of interest it is parented to.
            this.fortressBoundaryObject.transform.localPosition = new Vector3(0f, 0.03f, 0f);
        }

        if (this.fortressBoundaryObject != null)
        {
            this.RegenerateCityBoundary();
        }
    }

    private void RegenerateCityBoundary()
    {
        Diagnostics.Assert(this.fortressBoundaryObject != null);

        var worldAreaHexagonRenderer = this.fortressBoundaryObject.GetComponent<WorldAreaHexagonRenderer>();
        Diagnostics.Assert(worldAreaHexagonRenderer != null);

        // Returns quietly if the instantiated prefab has no hexagon renderer, so the rest of the
        // refresh is skipped.
        if (worldAreaHexagonRenderer == null)
        {
            return;
        }

        if (this.fortress.Occupant == null)
        {
            worldAreaHexagonRenderer.ClearContentASAP();
        }
        else
        {
            var watchTowerColor = this.fortress.Occupant.Color;
            // The drawn set is the point of interest's hex followed by one hex per facility; for
            // example, a fortress with two facilities gives three hexes.
            var hexagonSetToDraw = new List<WorldPosition>();
            hexagonSetToDraw.Add(this.worldPosition);
            foreach (var facility in this.fortress.Facilities)
            {
                hexagonSetToDraw.Add(facility.WorldPosition);
            }

            worldAreaHexagonRenderer.SetColor(watchTowerColor);
            worldAreaHexagonRenderer.SetWorldArea(hexagonSetToDraw, fortress.WorldPosition, this.globalPositionningService);
            worldAreaHexagonRenderer.SetMaterialSelectionStatus(false, true, true);
            worldAreaHexagonRenderer.SetOnDestroyLaunchAutokillAnimation(0.5f);
        }
    }

    #endregion
}
