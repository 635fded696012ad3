using System;

/// <summary>
/// A constructible that became available, or was researched.
/// </summary>
public class ConstructibleElementEventArgs : EventArgs
{
	public ConstructibleElementEventArgs(ConstructibleElement constructibleElement)
	{
		this.ConstructibleElement = constructibleElement;
	}

	public ConstructibleElement ConstructibleElement { get; private set; }
}
