/*
 * Game event for an empire carrying a single city, fixed at construction by a private setter.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCityIdle : GameEvent
{
    public EventCityIdle(Cyrotor.Unity.Game.Empire empire, City city) : base(empire, EventCityIdle.Name, new object[0])
    {
        this.City = city;
    }

    public static StaticString Name = "EventCityIdle";

    public City City { get; private set; }
}
