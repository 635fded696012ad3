using System;

/// <summary>
/// Orbs collected by an army.
/// </summary>
public class OrbsCollectedEventArgs : EventArgs
{
	public OrbsCollectedEventArgs(WorldPosition worldPosition)
	{
		this.WorldPosition = worldPosition;
	}

	/// <summary>
	/// Gets the tile where the orbs were collected.
	/// </summary>
	public WorldPosition WorldPosition { get; private set; }
}
