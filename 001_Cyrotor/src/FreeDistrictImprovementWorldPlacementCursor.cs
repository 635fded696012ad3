using System;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.View;
using UnityEngine;

/// <summary>
/// Placement cursor that queues a free district improvement on the highlighted tile and stays open
/// while free placements remain.
/// </summary>
public class FreeDistrictImprovementWorldPlacementCursor : DistrictImprovementWorldPlacementCursor, IWorldPlacementCursorWithCaption
{
    protected GameObject freeDistrictCursor;
    public FreeDistrictImprovementWorldPlacementCursor()
    {
        // A left click must post an order rather than back out, so the base left-click back is
        // turned off.
        this.IsAbleToBackOnLeftClick = false;
        this.freeDistrictCursor = null;
    }

    string IWorldPlacementCursorWithCaption.CaptionText { get { return "%FreeDistrictImprovementWorldPlacementCursorCaption"; } }

    protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
    {
        // Calls the generic placement handler rather than the direct base override, so the base
        // district click behaviour does not also run.
        base.WorldPlacementCursorOnCursorClick(mouseButton, cursorTargets);
        switch (mouseButton)
        {
            case MouseButton.Left:
                if (HighlightedCursorTarget != null)
                {
                    IGameService service = Services.GetService<IGameService>();
                    Diagnostics.Assert(service != null);
                    IPlayerControllerRepositoryService service2 = service.Game.Services.GetService<IPlayerControllerRepositoryService>();
                    if (service2 != null)
                    {
                        WorldPosition targetPosition = base.GlobalPositionningService.GetWorldPosition(HighlightedCursorTarget.transform.position);
                        OrderQueueConstruction order = new OrderQueueConstruction(City.Empire.Index, City.GUID, (DepartmentOfIndustry.ConstructibleElement)ConstructibleElement, targetPosition, string.Empty);
                        service2.ActivePlayerController.PostOrder(order);
                        IAudioEventService service3 = Services.GetService<IAudioEventService>();
                        Diagnostics.Assert(service3 != null);
                        service3.Play2DEvent("Gui/Interface/InGame/DistrictImprovementConstruction");
                    }
                    DepartmentOfTheTreasury agency = City.Empire.GetAgency<DepartmentOfTheTreasury>();
                    float num;
                    // The stock is read after the order has been posted; a value of exactly 1 then
                    // closes the cursor, and a unique improvement always closes it.
                    if (agency != null && ConstructibleElement != null && agency.TryGetResourceStockValue(City, DepartmentOfTheTreasury.Resources.QueuedFreeBorough, out num, false))
                    {
                        DepartmentOfIndustry.ConstructibleElement constructibleElement = ConstructibleElement as DepartmentOfIndustry.ConstructibleElement;
                        if ((double)num == 1.0 || (constructibleElement != null && constructibleElement.IsUnique))
                        {
                            this.Back();
                        }
                    }
                }
                else
                {
                    // A click with no highlighted target leaves the cursor.
                    this.Back();
                }
                break;
        }
    }

}
