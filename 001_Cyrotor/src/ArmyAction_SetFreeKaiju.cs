/*
 * Lets the owner release a tamed Kaiju. CanExecute accepts only a land Kaiju army that can pay the
 * costs, has enough action points and is not in battle. Execute asks a human player to confirm
 * first, while an AI goes straight to ExecuteAction. ExecuteAction first moves the units tagged
 * neither lice nor monster into a new army. It posts the untame order only once that transfer's
 * ticket is raised, so those units are split off before the Kaiju is untamed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;

public class ArmyAction_SetFreeKaiju : ArmyAction
{
    /// <summary>
    /// The new modifier hides the base class member of the same name, so reading ReadOnlyName
    /// through this type gives this action's own name.
    /// </summary>
    public new static readonly StaticString ReadOnlyName = "ArmyActionSetFreeKaiju";

    public ArmyAction_SetFreeKaiju()
        : base()
    {
        this.ShowInModalPanel = false;
    }

    #region IArmyAction Members   
    /// <summary>
    /// Checks the Kaiju's simulation tags in the order Kaiju1, Kaiju2, Kaiju3, and the first match
    /// maps to KaijuType1, KaijuType2 or KaijuType3. A non-Kaiju army, or a Kaiju with none of
    /// these tags, gets the default "Kaiju1" unchanged.
    /// </summary>
    public StaticString GetKaijuTypeDefinitionName(Army army)
    {
        StaticString kaijuType = "Kaiju1";

        if (army is KaijuArmy)
        {
            KaijuArmy parent = army as KaijuArmy;
            Kaiju kaiju = parent.Kaiju;

            if (kaiju.SimulationObject.Tags.Contains("Kaiju1"))
            {
                kaijuType = new StaticString("KaijuType1");
            }
            else if (kaiju.SimulationObject.Tags.Contains("Kaiju2"))
            {
                kaijuType = new StaticString("KaijuType2");
            }
            else if (kaiju.SimulationObject.Tags.Contains("Kaiju3"))
            {
                kaijuType = new StaticString("KaijuType3");
            }
        }

        return kaijuType;
    }

    public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
    {
        if (!base.CanExecute(army, ref failureFlags, parameters))
        {
            return false;
        }

        if (army.IsNaval)
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
            return false;
        }
        // A non-Kaiju army is refused without adding any flag, so the caller sees false with no
        // reason listed.
        if (!(army is KaijuArmy))
        {
            return false;
        }
        if (!base.CanAfford(army))
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileCannotAffordCosts);
            return false;
        }
        if (!base.CheckActionPointsPrerequisites(army))
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileNotEnoughActionPointsLeft);
            return false;
        }
        if (army.IsInEncounter)
        {
            if (failureFlags != null)
            {
                failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
            }
            return false;
        }

        return true;
    }

    public override void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;
        // Clears the shared static ArmyAction.FailureFlags list before acting.
        ArmyAction.FailureFlags.Clear();

        // For a human player the out ticket stays null, because the order is posted later from the
        // confirmation callback and that call's ticket is kept only locally. Answering anything
        // but Yes posts nothing.
        if (!(playerController.Empire as Empire).IsControlledByAI)
        {
            string titleKey = "%ConfirmOrderReleaseKaiju";

            MessagePanel.Instance.Show(titleKey, "%Confirmation", MessagePanelButtons.YesNo, delegate (object sender, MessagePanelResultEventArgs e)
            {
                if (e.Result == MessagePanelResult.Yes)
                {
                    Ticket tiket;
                    this.ExecuteAction(army, playerController, out tiket, ticketRaisedEventHandler, parameters);
                }

            }, MessagePanelType.INFORMATIVE);
        }
        else
        {
            this.ExecuteAction(army, playerController, out ticket, ticketRaisedEventHandler, parameters);
        }
    }

    private void ExecuteAction(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;

        if (army is KaijuArmy)
        {
            KaijuArmy parent = army as KaijuArmy;

            if (parent != null)
            {
                GameEntityGUID[] allUnits = null;

                // Keeps the GUIDs of units tagged neither lice nor monster. For example, an army
                // holding one monster-tagged unit and two untagged units gives an array of two
                // GUIDs.
                allUnits = parent.Units.Where(m => !m.UnitDesign.Tags.Contains(Kaiju.LiceUnitTag) && !m.UnitDesign.Tags.Contains(Kaiju.MonsterUnitTag)).Select(m => m.GUID).ToArray();

                if (allUnits != null && allUnits.Length > 0)
                {
                    // Only the first candidate position is used. If it is not valid, neither the
                    // transfer nor the untame order is posted.
                    WorldPosition position = DepartmentOfDefense.GetAvailablePositionsForUnitsTranslation(parent.WorldPosition, 3, parent.Empire, allUnits, true, PathfindingFlags.IgnoreFogOfWar, true, PathfindingFlags.IgnoreFogOfWar).First();
                    
                    if (position.IsValid)
                    {
                        OrderTransferGarrisonToNewArmy orderTransferGarrisonToArmy = new OrderTransferGarrisonToNewArmy(parent.Owner.Index, parent.GUID, allUnits, position, StaticString.Empty, false, true, false);
                        // Untaming is posted from the ticket handler, so it follows the transfer
                        // order. The handler does not look at the ticket's result.
                        playerController.PostOrder(orderTransferGarrisonToArmy, out ticket, delegate (object sender, TicketRaisedEventArgs e)
                        {
                            this.SendOrderUntameKaiju(parent, playerController);
                        });
                    }
                }
                else
                {
                    // With no units to move out, untaming is posted at once.
                    this.SendOrderUntameKaiju(parent, playerController);
                }
            }
        }
    }

    /// <summary>
    /// Posts the untame order for the army's Kaiju without asking for a ticket or a handler.
    /// </summary>
    private void SendOrderUntameKaiju(KaijuArmy kaijuArmy, PlayerController playerController)
    {
        OrderUntameKaiju orderUntameKaiju = new OrderUntameKaiju(kaijuArmy.Kaiju, true);
        Diagnostics.Assert(playerController != null);
        playerController.PostOrder(orderUntameKaiju);
    }
    #endregion
}
