using System;

/// <summary>
/// The tile that the mouse now highlights on the world map.
/// </summary>
public class HighlightedWorldPositionChangeEventArgs : EventArgs
{
	public HighlightedWorldPositionChangeEventArgs(WorldPosition worldPosition)
	{
		this.WorldPosition = worldPosition;
	}

	public WorldPosition WorldPosition { get; private set; }
}
