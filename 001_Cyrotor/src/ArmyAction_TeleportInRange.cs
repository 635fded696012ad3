/*
 * Lets an army jump straight to a visible tile within its teleportation range, and sends that jump
 * to the game as an order. CanExecute decides without a target whether the action is offered at
 * all. Execute takes the chosen WorldPosition as its first parameter, checks it again through
 * CanTeleportTo and posts an OrderTeleportArmy that carries the action-point cost and the
 * cooldown. Both checks read the army's reach from GetTeleportationRange, which uses the army's
 * own property or else the lowest value among its units.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation;
using System.Collections.Generic;
using System.Xml.Serialization;

[ArmyActionWorldCursorAttribute(typeof(ArmyActionTeleportInRangeWorldCursor))]
public class ArmyAction_TeleportInRange : ArmyActionWithCooldown, IArmyActionWithMovementEffect
{
    /// <summary>
    /// Failure flag key added when the computed range is below two tiles, or is the -1 that marks a
    /// missing unit property.
    /// </summary>
    public static readonly StaticString NotEnoughRange = "ArmyActionNotEnoughRange";

    [XmlElement]
    public bool ZeroMovement { get; set; }

	/// <summary>
	/// Each failing check below adds one flag and returns at once, so the caller sees only the
	/// first reason that applies. Any parameter at all fails the check, so this method is asked
	/// without a target. The destination itself is judged later by CanTeleportTo.
	/// </summary>
	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
        if (!base.CanExecute(army, ref failureFlags, parameters))
        {
            return false;
        }

		if (army.IsNaval) 
		{
			failureFlags.Add(NoCanDoWhileHidden);
			return false;
		}

        IGameService gameService = Services.GetService<IGameService>();
        if (gameService == null)
        {
            failureFlags.Add(NoCanDoWhileSystemError);
            return false;
        }

        // The game is fetched here only to confirm that it exists; this method does not use it
        // further.
        Game game = gameService.Game as Game;
        if (game == null)
        {
            failureFlags.Add(NoCanDoWhileSystemError);
            return false;
        }

        if (army.Empire == null)
        {
            failureFlags.Add(NoCanDoWhileHidden);
            return false;
        }

        // GetTeleportationRange returns -1 when any unit lacks the property, so this check also
        // catches that case. A jump covers two tiles at least, as CanTeleportTo requires.
        float teleportationRange = this.GetTeleportationRange(army);
        if (teleportationRange < 2)
        {
            failureFlags.Add(NotEnoughRange);
            return false;
        }

        if (parameters != null && parameters.Length > 0)
        {
            failureFlags.Add(NoCanDoWhileHidden);
            return false;
        }

        if (!this.CheckCooldownPrerequisites(army))
        {
            failureFlags.Add(NoCanDoWhileCooldownInProgress);
            return false;
        }

        if (army.IsInEncounter)
        {
            failureFlags.Add(NoCanDoWhileLockedInBattle);
            return false;
        }

        if (!this.CheckActionPointsPrerequisites(army))
        {
            failureFlags.Add(NoCanDoWhileNotEnoughActionPointsLeft);
            return false;
        }

        return true;
	}

	/// <summary>
	/// Convenience overload that looks up the pathfinding, visibility and positioning services from
	/// the running game. It builds a fresh pathfinding context from the army and defers to the full
	/// overload. With no game or game service it returns false.
	/// </summary>
	public bool CanTeleportTo(Army army, WorldPosition worldPosition)
    {
        if (army == null)
        {
            return false;
        }

        IGameService gameService = Services.GetService<IGameService>();

        if (gameService != null && gameService.Game != null)
        {
            IPathfindingService pathfindingService = gameService.Game.Services.GetService<IPathfindingService>();
            IVisibilityService visibilityService = gameService.Game.Services.GetService<IVisibilityService>();
            IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();

            PathfindingContext pathfindingContext = army.GenerateContext();

            return this.CanTeleportTo(army, worldPosition, pathfindingService, pathfindingContext, visibilityService, worldPositionningService);
        }

        return false;
    }

    public bool CanTeleportTo(Army army, WorldPosition worldPosition, IPathfindingService pathfindingService, PathfindingContext pathfindingContext, IVisibilityService visibilityService, IWorldPositionningService worldPositionningService)
    {
        if (army == null)
        {
            return false;
        }

        // Locked, fighting or immobile armies cannot jump, whatever the target.
        if (army.IsLocked || army.IsInEncounter || !army.IsAbleToMove)
        {
            return false;
        }

        if (!worldPosition.IsValid)
        {
            return false;
        }

        bool isVisibleToPlayer = false;

        // Without a visibility service the flag stays false, so the target is refused. A
        // destination must be visible to the army's empire.
        if (visibilityService != null)
        {
            isVisibleToPlayer = visibilityService.IsWorldPositionVisibleFor(worldPosition, army.Empire);
        }

        if (!isVisibleToPlayer)
        {
            return false;
        }

        // Distance limits apply only when a positioning service is given. The army's own tile and
        // adjacent tiles (distance 0 or 1) are refused, so a jump always covers at least two
        // tiles.
        if (worldPositionningService != null)
        {
            int distance = worldPositionningService.GetDistance(worldPosition, army.WorldPosition);

            if (distance <= 1)
            {
                return false;
            }

            float teleportationRange = GetTeleportationRange(army);

            // The range is floored before comparing. A range of 4.7 allows distance 4 and refuses
            // distance 5. A range of -1 refuses every distance here.
            if (distance > (int)System.Math.Floor(teleportationRange))
            {
                return false;
            }
        }

        // Terrain checks need the army's movement capacities from the context, and they are
        // skipped when there is no context. The tile must be a valid army spawn location, and then
        // also both passable and a tile where the army can stop.
        if (pathfindingContext != null)
        {
            bool isWorldPositionActuallyValidForUseAsArmyTeleportDestination = DepartmentOfDefense.CheckWhetherTargetPositionIsValidForUseAsArmySpawnLocation(worldPosition, pathfindingContext.MovementCapacities);

            if (!isWorldPositionActuallyValidForUseAsArmyTeleportDestination)
            {
                return false;
            }

            if (pathfindingService != null)
            {
                bool hasPassableTile = pathfindingService.IsTilePassable(worldPosition, army, default(PathfindingFlags), null);

                if (!hasPassableTile)
                {
                    return false;
                }

                bool hasStopableTile = pathfindingService.IsTileStopable(worldPosition, army, default(PathfindingFlags), null);

                if (!hasStopableTile)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public override void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;

        // The target must arrive as the first parameter. Anything else posts nothing, and the
        // ticket stays null.
        if (parameters.Length > 0 && parameters[0] is WorldPosition)
        {
            WorldPosition teleportWorldPosition = (WorldPosition)parameters[0];

            // The target is checked again here, so a target that was never checked, or is no
            // longer valid, posts no order.
            if (CanTeleportTo(army, teleportWorldPosition))
            {
                OrderTeleportArmy orderTeleportArmy = new OrderTeleportArmy(army.Empire.Index, army.GUID, teleportWorldPosition);
                orderTeleportArmy.ArmyActionName = this.Name;
                // The cost and cooldown are worked out when the order is posted and travel with
                // the order.
                orderTeleportArmy.NumberOfActionPointsToSpend = this.GetCostInActionPoints();
                orderTeleportArmy.ArmyActionCooldownDuration = this.ComputeCooldownDuration(army);

                Cyrotor.Diagnostics.Assert(playerController != null);

                playerController.PostOrder(orderTeleportArmy, out ticket, ticketRaisedEventHandler);
            }
        }
    }

    /// <summary>
    /// The army-level property decides the result whenever it exists. Units are read only when it
    /// is absent, and then the smallest unit value is taken. Every path caps the result at 66.
    /// Example: with no army property and units at 5 and 3, the result is 3. An army with no units
    /// and no army property gets 66.
    /// </summary>
    public float GetTeleportationRange(Army army)
    {
        float range = 66f;
        SimulationProperty teleportationRange = army.SimulationObject.GetProperty(SimulationProperties.TeleportationRange);
		
        if (teleportationRange == null)
        {
			foreach (Unit current in army.Units)
            {
                teleportationRange = current.SimulationObject.GetProperty(SimulationProperties.TeleportationRange);

                if (teleportationRange == null)
                {
                    return -1f;
                }

                range = Math.Min(range, teleportationRange.Value);
            }
        }
        else
        {
            range = Math.Min(range, teleportationRange.Value);
        }

        return range;
    }
}
