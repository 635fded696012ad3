using System;

/// <summary>
/// The answer to a posted order.
/// </summary>
public class TicketRaisedEventArgs : EventArgs
{
	public TicketRaisedEventArgs(Ticket ticket)
	{
		this.Ticket = ticket;
	}

	public Ticket Ticket { get; private set; }

	public PostOrderResponse Result
	{
		get
		{
			return this.Ticket.Result;
		}
	}

	public Order Order
	{
		get
		{
			return this.Ticket.Order;
		}
	}
}
