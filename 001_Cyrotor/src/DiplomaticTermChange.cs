using System.ComponentModel;

/// <summary>
/// A change to the terms of a contract: a term added or removed.
/// </summary>
public class DiplomaticTermChange
{
	public DiplomaticTermChange(CollectionChangeAction action, DiplomaticTerm diplomaticTerm)
	{
		this.Action = action;
		this.DiplomaticTerm = diplomaticTerm;
	}

	public CollectionChangeAction Action { get; private set; }

	public DiplomaticTerm DiplomaticTerm { get; private set; }
}
