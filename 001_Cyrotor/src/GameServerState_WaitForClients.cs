/// <summary>
/// The server waits for its client to launch the game, then begins the first turn.
/// </summary>
public class GameServerState_WaitForClients : GameServerState
{
	public GameServerState_WaitForClients(GameServer gameServer) : base(gameServer)
	{
	}

	public override void OnClientState(string clientStateTypeName)
	{
		if (clientStateTypeName == typeof(GameClientState_LaunchGame).Name)
		{
			base.PostStateChange(typeof(GameServerState_Turn_Begin));
		}
	}
}
