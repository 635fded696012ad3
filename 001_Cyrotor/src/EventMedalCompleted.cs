using Cyrotor.Unity.Event;

/// <summary>
/// Raised when an empire's medal quest is completed.
/// </summary>
public class EventMedalCompleted : GameEvent
{
	public static Cyrotor.StaticString Name = "EventMedalCompleted";

	public EventMedalCompleted(Cyrotor.Unity.Game.Empire empire, Quest quest) : base(empire, EventMedalCompleted.Name)
	{
		this.Quest = quest;
	}

	public Quest Quest { get; private set; }
}
