/*
 * Defines the action that releases a tamed kaiju in garrison mode. Execute asks a human player for
 * confirmation and proceeds directly for an AI empire. ExecuteAction moves the kaiju garrison's
 * ordinary units into a new army nearby and, once that order raises its ticket, posts the untame
 * order, so untaming follows the transfer. With no such units, the untame order is posted at once.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class GarrisonAction_SetFreeKaiju : GarrisonAction
{
    public GarrisonAction_SetFreeKaiju()
    {
    }

    public override bool CanExecute(Garrison garrison, ref List<StaticString> failureFlags, params object[] parameters)
    {
        if (!base.CanExecute(garrison, ref failureFlags, parameters))
        {
            return false;
        }
        if (!CheckPrerequisites(garrison))
        {
            failureFlags.Add(GarrisonAction.NoCanDoWhileHidden);
            return false;
        }
        if (!CheckActionPointsPrerequisites(garrison))
        {
            failureFlags.Add(GarrisonAction.NoCanDoWhileNotEnoughActionPointsLeft);
            return false;
        }
        if (garrison.IsInEncounter)
        {
            failureFlags.Add(GarrisonAction.NoCanDoWhileLockedInBattle);
            return false;
        }
        // Uses the same chain as the rise action: base checks, prerequisites, action points and
        // encounter state, then a tamed kaiju in garrison mode, or else the hidden key.
        if (garrison is KaijuGarrison)
        {
            KaijuGarrison kaijuGarrison = garrison as KaijuGarrison;
            if (kaijuGarrison.Kaiju.IsTamed() && kaijuGarrison.Kaiju.OnGarrisonMode())
            {
                return true;
            }
        }
        failureFlags.Add(GarrisonAction.NoCanDoWhileHidden);
        return false;
    }

    public void FillTargets(Garrison garrison, List<IGameEntity> gameEntities, ref List<StaticString> failureFlags)
    {
        if (garrison == null)
        {
            throw new ArgumentNullException("garrison");
        }
        IGameService service = Services.GetService<IGameService>();
        if (service == null)
        {
            return;
        }
        Game game = service.Game as Game;
        if (game == null)
        {
            return;
        }
    }

    public override void Execute(Garrison garrison, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;
        ArmyAction.FailureFlags.Clear();
        // Human players see a yes/no panel, and the action runs only on Yes, from the panel
        // callback. On that path the caller's ticket stays null, because the transfer ticket is
        // set only inside the callback. AI empires run the action directly and get the ticket.
        if (!(playerController.Empire as Empire).IsControlledByAI)
        {
            string localizedMessage = "%ConfirmOrderReleaseKaiju";

            MessagePanel.Instance.Show(localizedMessage, "%Confirmation", MessagePanelButtons.YesNo, delegate (object sender, MessagePanelResultEventArgs e)
            {
                if (e.Result == MessagePanelResult.Yes)
                {
                    Ticket ticket2 = null;
                    this.ExecuteAction(garrison, playerController, out ticket2, ticketRaisedEventHandler, parameters);
                }
            }, MessagePanelType.INFORMATIVE, new MessagePanelButton[0]);
        }
        else
        {
            this.ExecuteAction(garrison, playerController, out ticket, ticketRaisedEventHandler, parameters);
        }
    }

    private void ExecuteAction(Garrison garrison, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;
        if (garrison is KaijuGarrison)
        {
            KaijuGarrison kaijuGarrison = garrison as KaijuGarrison;

            // Lice and monster units are left out, so only the other units are moved off.
            GameEntityGUID[] unitGuids = (from m in kaijuGarrison.Units
                                          where !m.UnitDesign.Tags.Contains(Kaiju.LiceUnitTag) && !m.UnitDesign.Tags.Contains(Kaiju.MonsterUnitTag)
                                          select m.GUID).ToArray<GameEntityGUID>();

            if (unitGuids != null && unitGuids.Length > 0)
            {
                // Takes the first position offered around the kaiju garrison for these units, with
                // both pathfinding flags ignoring fog of war.
                WorldPosition worldPosition = DepartmentOfDefense.GetAvailablePositionsForUnitsTranslation(kaijuGarrison.WorldPosition, 3, kaijuGarrison.Empire, unitGuids, true, PathfindingFlags.IgnoreFogOfWar, true, PathfindingFlags.IgnoreFogOfWar).First<WorldPosition>();
                // If the position is not valid, no order is posted, including the untame order.
                if (worldPosition.IsValid)
                {
                    OrderTransferGarrisonToNewArmy orderTransferGarrisonToNewArmy = new OrderTransferGarrisonToNewArmy(kaijuGarrison.Owner.Index, kaijuGarrison.GUID, unitGuids, worldPosition, StaticString.Empty, false, true, false);
                    // Untaming is chained on the transfer's ticket callback, so it is posted only
                    // after the transfer order raises its ticket.
                    playerController.PostOrder(orderTransferGarrisonToNewArmy, out ticket, delegate (object sender, TicketRaisedEventArgs e)
                    {
                        this.SendOrderUntameKaiju(kaijuGarrison, playerController);
                    });
                }
            }
            else
            {
                // With no units to move, the kaiju is untamed straight away.
                this.SendOrderUntameKaiju(kaijuGarrison, playerController);
            }
        }
    }

    /// <summary>
    /// Posts the untame order for the garrison's kaiju without asking for a ticket.
    /// </summary>
    private void SendOrderUntameKaiju(KaijuGarrison kaijuGarrison, PlayerController playerController)
    {
        OrderUntameKaiju orderUntameKaiju = new OrderUntameKaiju(kaijuGarrison.Kaiju, true);
        Diagnostics.Assert(playerController != null);
        playerController.PostOrder(orderUntameKaiju);
    }
}
