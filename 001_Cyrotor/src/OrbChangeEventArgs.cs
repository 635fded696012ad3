using System;

/// <summary>
/// A change to the orbs on the map.
/// </summary>
public class OrbChangeEventArgs : EventArgs
{
	public OrbChangeEventArgs(WorldPosition[] worldPositions)
	{
		this.WorldPositions = worldPositions;
	}

	/// <summary>
	/// Gets the tiles whose orbs changed.
	/// </summary>
	public WorldPosition[] WorldPositions { get; private set; }
}
