using System;

/// <summary>
/// The player controller of the local player changed.
/// </summary>
public class ActivePlayerControllerChangeEventArgs : EventArgs
{
	public ActivePlayerControllerChangeEventArgs(PlayerController activePlayerController)
	{
		this.ActivePlayerController = activePlayerController;
	}

	public PlayerController ActivePlayerController { get; private set; }
}
