/*
 * Payload-free game event for an empire, carrying only its fixed static name.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBailiffWarning : GameEvent
{
    public EventBailiffWarning(Cyrotor.Unity.Game.Empire empire) : base(empire, EventBailiffWarning.Name, new object[0])
    {
    }

    public static StaticString Name = "EventBailiffWarning";
}
