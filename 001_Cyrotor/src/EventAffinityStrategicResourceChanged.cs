/*
 * Game event with no payload: only the empire and a fixed name reach the base.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventAffinityStrategicResourceChanged : GameEvent
{
    public EventAffinityStrategicResourceChanged(Cyrotor.Unity.Game.Empire empire) : base(empire, EventAffinityStrategicResourceChanged.Name, new object[0])
    {
    }

    public static StaticString Name = "EventAffinityStrategicResourceChanged";
}
