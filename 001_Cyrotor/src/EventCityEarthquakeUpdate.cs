/*
 * Game event for an empire carrying a city for an earthquake update; the city is read-only after
 * construction.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCityEarthquakeUpdate : GameEvent
{
    public EventCityEarthquakeUpdate(Cyrotor.Unity.Game.Empire empire, City city) : base(empire, EventCityEarthquakeUpdate.Name, new object[0])
    {
        this.City = city;
    }

    public static StaticString Name = "EventCityEarthquakeUpdate";

    public City City { get; private set; }
}
