using System.IO;

/// <summary>
/// The server's answer to an order: accepted orders come back to the clients to be processed.
/// </summary>
public class GameServerPostOrderResponseMessage : OrderMessage
{
	public GameServerPostOrderResponseMessage() : base((short)GameServerMessageID.PostOrderResponse)
	{
	}

	public GameServerPostOrderResponseMessage(Order order, int ticketNumber, PostOrderResponse response) : this()
	{
		base.Order = order;
		base.TicketNumber = ticketNumber;
		this.Response = response;
	}

	public PostOrderResponse Response { get; private set; }

	protected override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write((int)this.Response);
	}

	protected override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.Response = (PostOrderResponse)reader.ReadInt32();
	}
}
