/*
 * Tells EncounterRepositoryChange handlers which action occurred and the GUID of the encounter
 * added or removed.
 */
using System;

using Cyrotor;


public class EncounterRepositoryChangeEventArgs : EventArgs
{
	public EncounterRepositoryChangeEventArgs(EncounterRepositoryChangeAction action, ulong encounterGUID)
	{
		this.Action = action;
		this.EncounterGUID = encounterGUID;
	}

	public EncounterRepositoryChangeAction Action { get; private set; }

	public ulong EncounterGUID { get; private set; }
}
