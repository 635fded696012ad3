// Framework replacement: Cyrotor.Unity.Event.Event, something that happened, raised through the
// event service under its name.
namespace Cyrotor.Unity.Event
{
    /// <summary>
    /// Base of events: a name and the parameters it was raised with.
    /// </summary>
    public class Event
    {
        public Event(StaticString eventName, params object[] parameters)
        {
            this.EventName = eventName;
            this.Parameters = parameters;
        }

        public StaticString EventName { get; private set; }

        public object[] Parameters { get; private set; }
    }
}
