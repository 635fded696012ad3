/*
 * Game event for an empire carrying the starving city, stored through a private setter at
 * construction.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCityStarvation : GameEvent
{
    public EventCityStarvation(Cyrotor.Unity.Game.Empire empire, City city) : base(empire, EventCityStarvation.Name, new object[0])
    {
        this.City = city;
    }

    public static StaticString Name = "EventCityStarvation";

    public City City { get; private set; }
}
