using Cyrotor.Unity.Event;

/// <summary>
/// Raised when an empire destroys a village.
/// </summary>
public class EventVillageDestroyed : GameEvent
{
	public static Cyrotor.StaticString Name = "EventVillageDestroyed";

	public EventVillageDestroyed(Cyrotor.Unity.Game.Empire empire, Village village) : base(empire, Name)
	{
		this.Village = village;
	}

	public Village Village { get; private set; }
}
