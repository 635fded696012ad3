/*
 * Carries a kaiju's move data for position-change listeners: the kaiju, the tile it left, and
 * whether it teleported, all fixed at construction.
 */
using System;

public class KaijuWorldPositionChangeEvent : EventArgs
{
	public KaijuWorldPositionChangeEvent(Kaiju kaiju, WorldPosition lastPosition, bool isATeleport)
	{
		this.Kaiju = kaiju;
		this.LastPosition = lastPosition;
		this.IsATeleport = isATeleport;
	}

	public Kaiju Kaiju { get; private set; }

	public WorldPosition LastPosition { get; private set; }

	public bool IsATeleport { get; private set; }
}
