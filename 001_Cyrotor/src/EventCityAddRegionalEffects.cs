/*
 * Game event for an empire pairing a city with a kaiju, both fixed at construction through private
 * setters.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCityAddRegionalEffects : GameEvent
{
    public EventCityAddRegionalEffects(Cyrotor.Unity.Game.Empire empire, City city, Kaiju kaiju) : base(empire, EventCityAddRegionalEffects.Name, new object[0])
    {
        this.City = city;
        this.Kaiju = kaiju;
    }

    public static StaticString Name = "EventCityAddRegionalEffects";

    public City City { get; private set; }

    public Kaiju Kaiju { get; private set; }
}
