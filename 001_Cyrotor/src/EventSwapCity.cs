using Cyrotor.Unity.Event;

/// <summary>
/// Raised when a city goes from one empire to another.
/// </summary>
public class EventSwapCity : GameEvent
{
	public static Cyrotor.StaticString Name = "EventSwapCity";

	public EventSwapCity(Cyrotor.Unity.Game.Empire empire, City city) : base(empire, Name)
	{
		this.City = city;
	}

	public City City { get; private set; }
}
