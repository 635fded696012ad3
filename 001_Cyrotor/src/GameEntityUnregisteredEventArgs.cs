/*
 * Gives GameEntityUnregistered handlers the removed entity's GUID and the instance itself, which
 * the repository no longer holds.
 */
using System;

using Cyrotor;


public class GameEntityUnregisteredEventArgs : EventArgs
{
	public GameEntityUnregisteredEventArgs(ulong guid, IGameEntity gameEntity)
	{
		this.GameEntity = gameEntity;
		this.GUID = guid;
	}

	public IGameEntity GameEntity { get; private set; }

	public ulong GUID { get; private set; }
}
