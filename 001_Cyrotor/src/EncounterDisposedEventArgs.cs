/*
 * Carries the GUID of a disposed encounter to EncounterDisposed handlers.
 */
using System;
using Cyrotor;


public class EncounterDisposedEventArgs : EventArgs
{
	public EncounterDisposedEventArgs(ulong encounterGUID)
	{
		this.EncounterGUID = encounterGUID;
	}

	public ulong EncounterGUID { get; private set; }
}
