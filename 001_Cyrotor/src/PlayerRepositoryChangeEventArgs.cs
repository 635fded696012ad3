using System;

/// <summary>
/// A change to the player repository.
/// </summary>
public class PlayerRepositoryChangeEventArgs : EventArgs
{
	public PlayerRepositoryChangeEventArgs(PlayerRepositoryChangeAction action, Player player)
	{
		this.Action = action;
		this.Player = player;
	}

	public PlayerRepositoryChangeAction Action { get; private set; }

	public Player Player { get; private set; }
}
