using Cyrotor.Unity.Event;

/// <summary>
/// Raised when a quest of an empire is updated.
/// </summary>
public class EventQuestUpdated : GameEvent
{
	public static readonly Cyrotor.StaticString Name = "EventQuestUpdated";

	public EventQuestUpdated(Cyrotor.Unity.Game.Empire empire, Quest quest) : base(empire, EventQuestUpdated.Name)
	{
		this.Quest = quest;
	}

	public Quest Quest { get; private set; }
}
