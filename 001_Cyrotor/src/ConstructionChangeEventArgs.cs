using System;

/// <summary>
/// A construction of a queue started, ended or was cancelled.
/// </summary>
public class ConstructionChangeEventArgs : EventArgs
{
	public ConstructionChangeEventArgs(ConstructionChangeEventAction action, Construction construction)
	{
		this.Action = action;
		this.Construction = construction;
	}

	public ConstructionChangeEventAction Action { get; private set; }

	public Construction Construction { get; private set; }
}
