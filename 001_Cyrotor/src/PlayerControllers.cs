/// <summary>
/// The controllers that give an empire's orders: the client's, for the player or AI that plays
/// it, and the server's, for the orders the game itself gives.
/// </summary>
public class PlayerControllers
{
	public PlayerController Client { get; set; }

	public PlayerController Server { get; set; }
}
