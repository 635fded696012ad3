/*
 * Game event for an empire recording a captured city and the empire that conquered it; neither can
 * be changed afterward.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventCityCaptured : GameEvent
{
    public EventCityCaptured(Cyrotor.Unity.Game.Empire empire, City city, Empire conqueror) : base(empire, EventCityCaptured.Name, new object[0])
    {
        this.City = city;
        this.Conqueror = conqueror;
    }

    public static StaticString Name = "EventCityCaptured";

    public City City { get; private set; }

    public Empire Conqueror { get; private set; }
}
