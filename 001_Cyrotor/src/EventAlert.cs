/*
 * Game event carrying a free-text message for an empire, named by a static string.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventAlert : GameEvent
{
    public EventAlert(Empire empire, string message) : base(empire, EventAlert.Name, new object[0])
	{
        this.Message = message;
    }

    public static StaticString Name = "EventAlert";

    public string Message { get; private set; }
}
