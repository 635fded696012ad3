using System;

/// <summary>
/// A garrison joined an encounter as a contender.
/// </summary>
public class ContenderCollectionChangeEventArgs : EventArgs
{
	public ContenderCollectionChangeEventArgs(Encounter encounter, IGarrison garrison)
	{
		this.Encounter = encounter;
		this.Garrison = garrison;
	}

	public Encounter Encounter { get; private set; }

	public IGarrison Garrison { get; private set; }
}
