/// <summary>
/// Follows a posted order until the server's answer comes back.
/// </summary>
public class Ticket
{
	private static int lastNumber;

	public Ticket(Order order)
	{
		this.Order = order;
		this.Number = ++Ticket.lastNumber;
	}

	/// <summary>
	/// Gets the number that the order's messages carry, unique in the process.
	/// </summary>
	public int Number { get; private set; }

	public Order Order { get; private set; }

	public bool Raised { get; private set; }

	public PostOrderResponse Result { get; private set; }

	public void Raise(PostOrderResponse result)
	{
		this.Result = result;
		this.Raised = true;
	}
}
