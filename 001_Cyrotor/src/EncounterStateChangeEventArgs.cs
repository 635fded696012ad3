using System;

/// <summary>
/// An encounter went to a new state.
/// </summary>
public class EncounterStateChangeEventArgs : EventArgs
{
	public EncounterStateChangeEventArgs(Encounter encounter, EncounterState encounterState)
	{
		this.Encounter = encounter;
		this.EncounterState = encounterState;
	}

	public Encounter Encounter { get; private set; }

	public EncounterState EncounterState { get; private set; }
}
