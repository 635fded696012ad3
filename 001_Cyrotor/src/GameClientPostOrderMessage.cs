/// <summary>
/// A client posts an order to the server.
/// </summary>
public class GameClientPostOrderMessage : OrderMessage
{
	public GameClientPostOrderMessage() : base((short)GameClientMessageID.PostOrder)
	{
	}

	public GameClientPostOrderMessage(Order order, int ticketNumber) : this()
	{
		base.Order = order;
		base.TicketNumber = ticketNumber;
	}
}
