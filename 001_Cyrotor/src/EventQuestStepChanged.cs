using Cyrotor.Unity.Event;

/// <summary>
/// Raised when a quest of an empire moves to another step.
/// </summary>
public class EventQuestStepChanged : GameEvent
{
	public static Cyrotor.StaticString Name = "EventQuestStepChanged";

	public EventQuestStepChanged(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
