using System;

/// <summary>
/// The game client went to another state.
/// </summary>
public class GameClientStateChangeEventArgs : EventArgs
{
	public GameClientStateChangeEventArgs(GameClientState gameClientState)
	{
		this.GameClientState = gameClientState;
	}

	public GameClientState GameClientState { get; private set; }
}
