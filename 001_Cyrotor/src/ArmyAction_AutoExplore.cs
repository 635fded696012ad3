/*
 * Lets an army switch auto-exploration on or off by posting an order. IsToggled reads the army's
 * current state. CanExecute refuses while the army is in an encounter or when parameters are
 * passed. Execute posts an OrderToggleAutoExplore that asks for the opposite of that state.
 */
using Cyrotor;
using Cyrotor.Unity.Game.Orders;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ArmyAction_AutoExplore : ArmyAction, IArmyActionWithToggle
{
	public static readonly StaticString WIPAutoExplore = "WIPAutoExplore";

	[XmlElement]
	public StaticString ToggledOffDescriptionOverride { get; set; }

	[XmlElement]
	public StaticString ToggledOnDescriptionOverride { get; set; }

	public bool IsToggled(Army army)
	{
		// A null army reads as toggled off rather than throwing.
		if (army == null)
		{
			return false;
		}
		return army.IsAutoExploring;
	}

	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			return false;
		}
		if (army.IsInEncounter)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
			return false;
		}
		// Any non-empty parameters array fails the check with the NoCanDoWhileHidden flag, while a
		// null or empty array passes.
		if (parameters != null && parameters.Length > 0)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		return true;
	}

	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		// This is assigned first so the out parameter is also set on the early return. It stays
		// null when no handler is given.
		ticket = null;
		if (army == null || playerController == null)
		{
			return;
		}
		bool toggle = IsToggled(army);
		// The order asks for the opposite of the current state, so executing again while
		// auto-explore is on requests turning it off.
		OrderToggleAutoExplore order = new OrderToggleAutoExplore(army.Empire.Index, army.GUID, !toggle);
		Diagnostics.Assert(!(playerController == null));
		if (ticketRaisedEventHandler != null)
		{
			playerController.PostOrder(order, out ticket, ticketRaisedEventHandler);
		}
		else
		{
			playerController.PostOrder(order);
		}
	}
}
