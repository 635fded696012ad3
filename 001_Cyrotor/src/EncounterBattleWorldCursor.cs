/*
 * Extends the encounter cursor with a marker that shows where the selected battle unit is
 * targeting. The marker prefab is loaded from Resources and instantiated hidden on activation, and
 * it is destroyed on deactivation. Selection and the target service selection are cleared before
 * base deactivation runs. Each selection change moves the marker onto the selected unit's valid
 * targeted position, or detaches and hides it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.View;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Audio;
using UnityEngine;

public class EncounterBattleWorldCursor : EncounterWorldCursor
{
    private GameObject unitSelectionGameObject;

    public EncounterBattleWorldCursor()
    {
    }  

    protected override void OnCursorActivate(params object[] parameters)
    {
        base.OnCursorActivate(parameters);


        // Load UI Gameobjects
        GameObject asset = Resources.Load("Prefabs/Encounters/EncounterBattleWorldCursor_UnitTarget") as GameObject;
        // A missing asset leaves the field null, which is logged below; the other methods then
        // skip the marker.
        this.unitSelectionGameObject = (asset == null) ? null : UnityEngine.Object.Instantiate<GameObject>(asset);
        if (this.unitSelectionGameObject == null)
        {
            Cyrotor.Diagnostics.LogError("Can't load the unit selection prefab resources.");
        }
        else
        {
            this.unitSelectionGameObject.SetActive(false);
        }
    }

    protected override void OnCursorDeactivate()
    {
        if (this.unitSelectionGameObject != null)
        {
            UnityEngine.Object.Destroy(this.unitSelectionGameObject);
        }
        // Clears the selection here and in CursorTargetService before the base deactivation runs.
        this.Selection = null;
        this.CursorTargetService.Select(null);
        base.OnCursorDeactivate();
    }

    protected override void OnSelectionChanged(CursorTarget[] cursorTargets, List<CursorTarget> selectedCursorTarget)
    {
        base.OnSelectionChanged(cursorTargets, selectedCursorTarget);

        if (this.unitSelectionGameObject != null)
        {
            WorldBattleUnit worldBattleUnit = null;
            if (this.Selection != null)
            {
                worldBattleUnit = this.Selection.GetComponent<WorldBattleUnit>();
            }
            // The marker is shown only when a positioning service is available, the selection has
            // a WorldBattleUnit, and that unit's targeted position is valid.
            if (this.GlobalPositionningService != null && worldBattleUnit != null)
            {
                if (worldBattleUnit.EncounterUnit.TargetedPosition.IsValid)
                {
                    WorldPatch worldPatch = this.GlobalPositionningService.GetWorldPatch(worldBattleUnit.EncounterUnit.TargetedPosition);
                    Vector3 position = this.GlobalPositionningService.Get3DPosition(worldBattleUnit.EncounterUnit.TargetedPosition);
                    this.unitSelectionGameObject.transform.parent = worldPatch.transform;
                    this.unitSelectionGameObject.transform.position = position;
                    this.unitSelectionGameObject.SetActive(true);
                    return;
                }
            }
            // Detaching keeps the hidden marker from staying parented to a world patch.
            this.unitSelectionGameObject.transform.parent = null;
            this.unitSelectionGameObject.SetActive(false);
        }
    }
}
