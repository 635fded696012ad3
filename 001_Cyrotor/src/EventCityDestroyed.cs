/*
 * Game event for an empire holding only the region whose city was destroyed, not the city itself.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCityDestroyed : GameEvent
{
    public EventCityDestroyed(Cyrotor.Unity.Game.Empire empire, Region region) : base(empire, EventCityDestroyed.Name, new object[0])
    {
        this.Region = region;
    }
    public static StaticString Name = "EventCityDestroyed";

    public Region Region { get; private set; }
}
