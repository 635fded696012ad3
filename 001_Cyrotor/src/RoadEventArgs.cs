using System;

/// <summary>
/// A road of the cadaster, by index.
/// </summary>
public class RoadEventArgs : EventArgs
{
	public RoadEventArgs(ushort index, Road road)
	{
		this.Index = index;
		this.Road = road;
	}

	public ushort Index { get; private set; }

	public Road Road { get; private set; }
}
