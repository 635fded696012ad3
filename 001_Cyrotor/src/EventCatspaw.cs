/*
 * Plain event, not tied to an empire, recording an army together with the empire that owned it
 * before.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCatspaw : Event
{
    public EventCatspaw(Army army, Empire previousOwner) : base(EventCatspaw.Name, new object[0])
    {
        this.Army = army;
        this.PreviousOwner = previousOwner;
    }

    public static StaticString Name = "EventCatspaw";

    public Army Army { get; private set; }

    public Empire PreviousOwner { get; private set; }
}
