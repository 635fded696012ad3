using Cyrotor.Unity.Framework;

/// <summary>
/// Base of the game client's states.
/// </summary>
public abstract class GameClientState : FiniteState
{
	protected GameClientState(GameClient gameClient)
	{
		this.GameClient = gameClient;
	}

	public GameClient GameClient { get; private set; }
}
