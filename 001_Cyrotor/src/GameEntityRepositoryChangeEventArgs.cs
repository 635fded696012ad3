/*
 * Tells GameEntityRepositoryChange handlers which action occurred and the GUID of the entity it
 * concerns; both values are fixed at construction.
 */
using System;
using Cyrotor;


public class GameEntityRepositoryChangeEventArgs : EventArgs
{
	public GameEntityRepositoryChangeEventArgs(GameEntityRepositoryChangeAction action, ulong gameEntityGuid)
	{
		this.Action = action;
		this.GameEntityGuid = gameEntityGuid;
	}

	public GameEntityRepositoryChangeAction Action { get; private set; }

	public ulong GameEntityGuid { get; private set; }
}
