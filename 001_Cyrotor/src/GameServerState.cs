using Cyrotor.Unity.Framework;

/// <summary>
/// Base of the game server's states.
/// </summary>
public abstract class GameServerState : GameState
{
	protected GameServerState(GameServer gameServer)
	{
		this.GameServer = gameServer;
	}

	public GameServer GameServer { get; private set; }

	/// <summary>
	/// A client reached a state; the server's state may go on.
	/// </summary>
	public virtual void OnClientState(string clientStateTypeName)
	{
	}
}
