using System;
using Cyrotor;

/// <summary>
/// Gives the orders of an empire: a client's, which go to the server through its game client,
/// or the server's own, which it handles at once.
/// </summary>
public class PlayerController
{
	private readonly IGameInterface gameInterface;

	public PlayerController(StaticString id, Empire empire, IGameInterface gameInterface)
	{
		this.Id = id;
		this.Empire = empire;
		this.gameInterface = gameInterface;
	}

	public StaticString Id { get; private set; }

	public Empire Empire { get; private set; }

	public bool CanSendOrders()
	{
		return this.gameInterface.Game != null;
	}

	public void PostOrder(Order order)
	{
		Ticket ticket;
		this.PostOrder(order, out ticket, null);
	}

	/// <summary>
	/// Posts an order; the handler hears the server's answer.
	/// </summary>
	public void PostOrder(Order order, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler)
	{
		this.gameInterface.Trace(order, out ticket, ticketRaisedEventHandler);
		Cyrotor.Unity.Messaging.Message message = new GameClientPostOrderMessage(order, ticket.Number);
		this.gameInterface.SendMessageToServer(ref message);
	}
}
