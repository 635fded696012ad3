using System;

/// <summary>
/// A change to the contract repository: the action and the contract it concerns (none for a
/// clear).
/// </summary>
public class DiplomaticContractRepositoryChangeEventArgs : EventArgs
{
	public DiplomaticContractRepositoryChangeEventArgs(DiplomaticContractRepositoryChangeAction action, DiplomaticContract diplomaticContract)
	{
		this.Action = action;
		this.DiplomaticContract = diplomaticContract;
	}

	public DiplomaticContractRepositoryChangeAction Action { get; private set; }

	public DiplomaticContract DiplomaticContract { get; private set; }
}
