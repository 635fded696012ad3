/*
 * Carries the previous and the new season for a season-change notification.
 */
using System;

public class SeasonChangeEventArgs : EventArgs
{
	public Season NewSeason { get; private set; }

	public Season OldSeason { get; private set; }

	public SeasonChangeEventArgs(Season oldSeason, Season newSeason)
	{
		OldSeason = oldSeason;
		NewSeason = newSeason;
	}
}
