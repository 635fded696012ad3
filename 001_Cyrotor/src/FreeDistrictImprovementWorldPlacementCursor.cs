/*
 * Placement cursor for queuing a free district improvement. A left click on a highlighted target
 * posts a construction order for the city at that tile and plays a sound. The cursor then returns
 * only when the free borough stock or a unique element rules out another placement. A left click
 * with nothing highlighted backs out, and other mouse buttons get only the base handling.
 */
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

public class FreeDistrictImprovementWorldPlacementCursor : DistrictImprovementWorldPlacementCursor, IWorldPlacementCursorWithCaption
{
    protected GameObject freeDistrictCursor;
    public FreeDistrictImprovementWorldPlacementCursor()
    {
        // Left clicks are handled in OnCursorClick below, so the base must not back out on them.
        this.IsAbleToBackOnLeftClick = false;
        this.freeDistrictCursor = null;
    }

    string IWorldPlacementCursorWithCaption.CaptionText { get { return "%FreeDistrictImprovementWorldPlacementCursorCaption"; } }

    protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
    {
        base.WorldPlacementCursorOnCursorClick(mouseButton, cursorTargets);
        switch (mouseButton)
        {
            case MouseButton.Left:
                if (HighlightedCursorTarget != null)
                {
                    IGameService gameService = Services.GetService<IGameService>();
                    Diagnostics.Assert(gameService != null);
                    IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
                    if (playerControllerRepositoryService != null)
                    {
                        // The target tile comes from the highlighted object's transform position,
                        // converted to a world position.
                        WorldPosition targetPosition = base.GlobalPositionningService.GetWorldPosition(HighlightedCursorTarget.transform.position);
                        OrderQueueConstruction order = new OrderQueueConstruction(City.Empire.Index, City.GUID, (DepartmentOfIndustry.ConstructibleElement)ConstructibleElement, targetPosition, string.Empty);
                        playerControllerRepositoryService.ActivePlayerController.PostOrder(order);
                        IAudioEventService audioEventService = Services.GetService<IAudioEventService>();
                        Diagnostics.Assert(audioEventService != null);
                        audioEventService.Play2DEvent("Gui/Interface/InGame/DistrictImprovementConstruction");
                    }
                    DepartmentOfTheTreasury departmentOfTheTreasury = City.Empire.GetAgency<DepartmentOfTheTreasury>();
                    float queuedFreeBoroughStock;
                    // The stock is read for this city. If the treasury, the element or the stock
                    // value is unavailable, the cursor stays active.
                    if (departmentOfTheTreasury != null && ConstructibleElement != null && departmentOfTheTreasury.TryGetResourceStockValue(City, DepartmentOfTheTreasury.Resources.QueuedFreeBorough, out queuedFreeBoroughStock, false))
                    {
                        DepartmentOfIndustry.ConstructibleElement constructibleElement = ConstructibleElement as DepartmentOfIndustry.ConstructibleElement;
                        // The cursor stays open while more free placements remain; for example, a
                        // stock of 2 keeps it open, while exactly 1 or a unique element sends it
                        // back.
                        if ((double)queuedFreeBoroughStock == 1.0 || (constructibleElement != null && constructibleElement.IsUnique))
                        {
                            this.Back();
                        }
                    }
                }
                else
                {
                    this.Back();
                }
                break;
        }
    }

}
