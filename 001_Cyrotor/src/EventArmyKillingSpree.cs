/*
 * Payload-free game event for an empire, named by a fixed static string.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventArmyKillingSpree : GameEvent
{
    public EventArmyKillingSpree(Cyrotor.Unity.Game.Empire empire) : base(empire, EventArmyKillingSpree.Name, new object[0]) { }

    public static StaticString Name = "EventArmyKillingSpree";
}
