using System;

/// <summary>
/// An empire's visibility was worked out again.
/// </summary>
public class VisibilityRefreshedEventArgs : EventArgs
{
	public VisibilityRefreshedEventArgs(Empire empire)
	{
		this.Empire = empire;
	}

	public Empire Empire { get; private set; }
}
