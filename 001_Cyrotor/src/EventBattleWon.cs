/*
 * Payload-free game event for an empire, identified solely by its static name.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBattleWon : GameEvent
{
    public EventBattleWon(Cyrotor.Unity.Game.Empire empire) : base(empire, EventBattleWon.Name, new object[0])
    {
    }

    public static StaticString Name = "EventBattleWon";
}
