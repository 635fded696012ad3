/// <summary>
/// The session of the game played here: its server and its client.
/// </summary>
public class Session : Cyrotor.Unity.Session.Session
{
	public Session(IGameServer gameServer, IGameClient gameClient)
	{
		this.GameServer = gameServer;
		this.GameClient = gameClient;
	}

	public IGameServer GameServer { get; private set; }

	public IGameClient GameClient { get; private set; }
}
