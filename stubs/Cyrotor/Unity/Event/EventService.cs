// Framework replacement: Cyrotor.Unity.Event's event service: an event that is notified is
// raised to every listener.
namespace Cyrotor.Unity.Event
{
    using System;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Raises events to their listeners.
    /// </summary>
    public interface IEventService : IService
    {
        event EventHandler<EventRaiseEventArgs> EventRaise;

        void Notify(Event raisedEvent);
    }

    /// <summary>
    /// An event that is being raised.
    /// </summary>
    public class EventRaiseEventArgs : EventArgs
    {
        public EventRaiseEventArgs(Event raisedEvent)
        {
            this.RaisedEvent = raisedEvent;
        }

        public Event RaisedEvent { get; private set; }
    }

    /// <summary>
    /// An event of one empire.
    /// </summary>
    public class GameEvent : Event
    {
        public GameEvent(Cyrotor.Unity.Game.Empire empire, StaticString eventName, params object[] parameters) : base(eventName, parameters)
        {
            this.Empire = empire;
        }

        public Cyrotor.Unity.Game.Empire Empire { get; private set; }
    }
}
