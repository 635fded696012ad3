using Cyrotor.Unity.Event;

/// <summary>
/// Raised when a season begins; it concerns every empire, so it is no empire's event.
/// </summary>
public class EventSeasonChange : Event
{
	public static Cyrotor.StaticString Name = "EventSeasonChange";

	public EventSeasonChange(Season season) : base(EventSeasonChange.Name)
	{
		this.Season = season;
	}

	public Season Season { get; private set; }
}
