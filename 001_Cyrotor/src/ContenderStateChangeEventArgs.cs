using System;

/// <summary>
/// A contender of an encounter reached a state.
/// </summary>
public class ContenderStateChangeEventArgs : EventArgs
{
	public ContenderStateChangeEventArgs(Contender contender, ContenderState contenderState)
	{
		this.Contender = contender;
		this.ContenderState = contenderState;
	}

	public Contender Contender { get; private set; }

	public ContenderState ContenderState { get; private set; }
}
