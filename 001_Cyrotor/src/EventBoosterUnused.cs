/*
 * Payload-free game event for an empire, named only by its static string.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBoosterUnused : GameEvent
{
    public EventBoosterUnused(Cyrotor.Unity.Game.Empire empire) : base(empire, EventBoosterUnused.Name, new object[0])
    {
    }

    public static StaticString Name = "EventBoosterUnused";
}
