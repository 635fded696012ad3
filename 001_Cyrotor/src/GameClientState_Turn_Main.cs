/// <summary>
/// The players play their turn, until it is ended through the end turn service.
/// </summary>
public class GameClientState_Turn_Main : GameClientState
{
	public GameClientState_Turn_Main(GameClient gameClient) : base(gameClient)
	{
	}
}
