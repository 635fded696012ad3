/*
 * Game event for an empire recording which other empire sent the feedback and the localization
 * string for that feedback.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventAIAttitudeFeedbackReceived : GameEvent
{
    public EventAIAttitudeFeedbackReceived(Cyrotor.Unity.Game.Empire empire, Empire empireWhichSendTheFeedback, StaticString feedbackLocalizationString) : base(empire, EventAIAttitudeFeedbackReceived.Name, new object[0])
    {
        this.EmpireWhichSendTheFeedback = empireWhichSendTheFeedback;
        this.FeedbackLocalizationString = feedbackLocalizationString;
    }

    /// <summary>
    /// Static name handed to the base constructor; every instance of this event shares it.
    /// </summary>
    public static StaticString Name = "EventAIAttitudeFeedbackReceived";

    public Empire EmpireWhichSendTheFeedback { get; private set; }

    public StaticString FeedbackLocalizationString { get; private set; }
}
