/*
 * Defines the action that posts a kaiju change-mode order for a tamed kaiju in garrison mode.
 * CanExecute chains the base checks, prerequisites, action points and encounter state, then
 * requires the kaiju to be tamed and in garrison mode. Execute posts the order through the player
 * controller and returns its ticket.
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
using System.Xml.Serialization;
using UnityEngine;

public class GarrisonAction_RiseKaiju : GarrisonAction
{
    public static readonly StaticString ReadOnlyName = "GarrisonActionRiseKaiju";

    public GarrisonAction_RiseKaiju()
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
        // Both conditions are needed; a non-kaiju garrison, an untamed kaiju, or a kaiju not in
        // garrison mode all end with the hidden key.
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
        IGameService gameService = Services.GetService<IGameService>();
        if (gameService == null)
        {
            return;
        }
        Game game = gameService.Game as Game;
        if (game == null)
        {
            return;
        }
    }

    public override void Execute(Garrison garrison, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;
        // Clears the army actions' shared static failure list before posting.
        ArmyAction.FailureFlags.Clear();
        if (garrison != null && garrison is KaijuGarrison)
        {
            KaijuGarrison kaijuGarrison = garrison as KaijuGarrison;
            Kaiju kaiju = kaijuGarrison.Kaiju;
            MajorEmpire majorEmpire = kaiju.MajorEmpire;
            // The order targets the garrison's kaiju, and its ticket comes back through the out
            // parameter and the caller's handler. A non-kaiju garrison posts nothing and leaves
            // the ticket null.
            OrderKaijuChangeMode kaijuChangeMode = new OrderKaijuChangeMode(kaiju, false, true, true);

            Diagnostics.Assert(playerController != null);
            playerController.PostOrder(kaijuChangeMode, out ticket, ticketRaisedEventHandler);
        }
    }
}
