/*
 * Defines a cooldown-based kaiju action that only a tamed kaiju's garrison may use. CanExecute
 * runs the base checks, then prerequisites, action points, cooldown and encounter state, and
 * finally requires a tamed kaiju. GetKaijuTypeDefinitionName maps the kaiju's tag to a type name.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game.Orders;

[GarrisonActionMigrateKaijuWorldPlacementCursorAttribute]
public class GarrisonAction_MigrateKaiju : GarrisonActionWithCooldown
{
    public GarrisonAction_MigrateKaiju()
    {
    }

    /// <summary>
    /// Tags are tested in the order Kaiju1, Kaiju2, Kaiju3, and the first match gives KaijuType1, 2
    /// or 3. A garrison that is not a kaiju's, or a kaiju with none of these tags, gets Kaiju1.
    /// </summary>
    public StaticString GetKaijuTypeDefinitionName(Garrison garrison)
    {
        StaticString result = "Kaiju1";

        if (garrison is KaijuGarrison)
        {
            KaijuGarrison kaijuGarrison = garrison as KaijuGarrison;
            Kaiju kaiju = kaijuGarrison.Kaiju;

            if (kaiju.SimulationObject.Tags.Contains("Kaiju1"))
            {
                result = "KaijuType1";
            }
            else if (kaiju.SimulationObject.Tags.Contains("Kaiju2"))
            {
                result = "KaijuType2";
            }
            else if (kaiju.SimulationObject.Tags.Contains("Kaiju3"))
            {
                result = "KaijuType3";
            }
        }

        return result;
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
        if (!CheckCooldownPrerequisites(garrison))
        {
            failureFlags.Add(GarrisonActionWithCooldown.NoCanDoWhileCooldownInProgress);
            return false;
        }
        if (garrison.IsInEncounter)
        {
            failureFlags.Add(GarrisonAction.NoCanDoWhileLockedInBattle);
            return false;
        }

        // Passing every earlier check is not enough: only a tamed kaiju's garrison returns true,
        // and any other garrison ends with the hidden key.
        if (garrison is KaijuGarrison)
        {
            KaijuGarrison kaijuGarrison = garrison as KaijuGarrison;
            if (kaijuGarrison.Kaiju.IsTamed())
            {
                return true;
            }
        }

        failureFlags.Add(GarrisonAction.NoCanDoWhileHidden);
        return false;
    }

    public override void Execute(Garrison garrison, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;
    }
}
