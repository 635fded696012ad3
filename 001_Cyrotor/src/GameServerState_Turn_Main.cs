/// <summary>
/// The server waits for the client's turn to end, then ends the turn.
/// </summary>
public class GameServerState_Turn_Main : GameServerState
{
	public GameServerState_Turn_Main(GameServer gameServer) : base(gameServer)
	{
	}

	public override void OnClientState(string clientStateTypeName)
	{
		if (clientStateTypeName == typeof(GameClientState_Turn_End).Name)
		{
			base.PostStateChange(typeof(GameServerState_Turn_Ended));
		}
	}
}
