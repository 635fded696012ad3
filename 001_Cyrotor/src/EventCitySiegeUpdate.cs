/*
 * Game event for an empire carrying the city whose siege state is reported; the city cannot be
 * reassigned.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCitySiegeUpdate : GameEvent
{
    public EventCitySiegeUpdate(Cyrotor.Unity.Game.Empire empire, City city) : base(empire, EventCitySiegeUpdate.Name, new object[0])
    {
        this.City = city;
    }

    public static StaticString Name = "EventCitySiegeUpdate";

    public City City { get; private set; }
}
