/*
 * Plain event with no payload and no empire, identified only by its static name.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventDealtWithGameEndingConditions : Event
{
    public EventDealtWithGameEndingConditions() : base(EventDealtWithGameEndingConditions.Name, new object[0])
    {
    }

    public static StaticString Name = "EventDealtWithGameEndingConditions";
}
