using Cyrotor.Unity.Event;

/// <summary>
/// Raised when an empire pacifies a village.
/// </summary>
public class EventVillagePacified : GameEvent
{
	public static Cyrotor.StaticString Name = "EventVillagePacified";

	public EventVillagePacified(Cyrotor.Unity.Game.Empire empire, Village village) : base(empire, Name)
	{
		this.Village = village;
	}

	public Village Village { get; private set; }
}
