using Cyrotor.Unity.Event;

/// <summary>
/// Raised when an empire's medal quest is failed.
/// </summary>
public class EventMedalFailed : GameEvent
{
	public static Cyrotor.StaticString Name = "EventMedalFailed";

	public EventMedalFailed(Cyrotor.Unity.Game.Empire empire, Quest quest, int failedStepRank) : base(empire, EventMedalFailed.Name)
	{
		this.Quest = quest;
		this.FailedStepRank = failedStepRank;
	}

	public Quest Quest { get; private set; }

	/// <summary>
	/// Gets the rank of the step that was in progress when the quest failed, or -1.
	/// </summary>
	public int FailedStepRank { get; private set; }
}
