using Cyrotor.Unity.Framework;

/// <summary>
/// Base of the game client's states.
/// </summary>
public abstract class GameClientState : GameState
{
	protected GameClientState(GameClient gameClient)
	{
		this.GameClient = gameClient;
	}

	public GameClient GameClient { get; private set; }
}
