/*
 * Game event for an empire carrying the city involved in a colonization, read-only after
 * construction.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventColonize : GameEvent
{
    public EventColonize(Cyrotor.Unity.Game.Empire empire, City city) : base(empire, EventColonize.Name, new object[0])
    {
        this.City = city;
    }

    public static StaticString Name = "EventColonize";

    public City City { get; private set; }
}
