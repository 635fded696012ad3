/*
 * Payload-free game event for an empire, identified only by its static name.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventAltarOfAuriga : GameEvent
{
    public EventAltarOfAuriga(Cyrotor.Unity.Game.Empire empire) : base(empire, EventAltarOfAuriga.Name, new object[0])
    {
    }

    public static StaticString Name = "EventAltarOfAuriga";
}
