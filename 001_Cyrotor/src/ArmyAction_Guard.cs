/*
 * Toggles an army's guard state. IsToggled reads army.IsGuarding, and Execute posts a guard order
 * carrying the opposite value, so each run flips the state. CanExecute adds only the no-parameters
 * and not-in-battle checks to the base rules.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation;

public class ArmyAction_Guard : ArmyAction, IArmyActionWithToggle
{
	public static readonly global::Cyrotor.StaticString WIPGuard = new global::Cyrotor.StaticString("WIPGuard");

	public bool IsToggled(Army army)
	{
		// A null army counts as not guarding.
		if (army == null)
		{
			return false;
		}
		return army.IsGuarding;
	}

	[XmlElement]
	public StaticString ToggledOffDescriptionOverride
	{
		get;
		set;
	}

	[XmlElement]
	public StaticString ToggledOnDescriptionOverride
	{
		get;
		set;
	}

	public ArmyAction_Guard() : base()
	{
	}

	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
	if (!base.CanExecute(army, ref failureFlags, parameters))
	{
		return false;
	}
	if (parameters != null && parameters.Length > 0)
	{
		failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
		return false;
	}
	if (army.IsInEncounter)
	{
		failureFlags.Add(global::ArmyAction.NoCanDoWhileLockedInBattle);
		return false;
	}
	return true;
	}

	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
	ticket = null;
	if (army == null || playerController == null)
	{
		return;
	}
	bool isToggled = IsToggled(army);
	// Sending the negation of the current state is what makes each execution flip guarding on or
	// off.
	Order order = new OrderToggleGuard(army.Empire.Index, army.GUID, !isToggled);
	Cyrotor.Diagnostics.Assert(!(playerController == null));
	// With a handler, the ticket comes back through the out parameter; without one, the order is
	// posted and the ticket stays null.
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
