/*
 * Game event for an empire with no payload; its only content is the fixed static name.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBattlebornCreated : GameEvent
{
    public EventBattlebornCreated(Cyrotor.Unity.Game.Empire empire) : base(empire, EventBattlebornCreated.Name, new object[0])
    {
    }

    public static StaticString Name = "EventBattlebornCreated";
}
