using System;

/// <summary>
/// The time when the turn ends by itself changed.
/// </summary>
public class EndTurnTimeChangedEventArgs : EventArgs
{
	public EndTurnTimeChangedEventArgs(double endTurnTime, double endTurnDuration)
	{
		this.EndTurnTime = endTurnTime;
		this.EndTurnDuration = endTurnDuration;
	}

	public double EndTurnTime { get; private set; }

	public double EndTurnDuration { get; private set; }
}
