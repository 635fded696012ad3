/*
 * Construction status event using its own static name; all payload handling lives in the
 * EventConstructionStatus base.
 */
using Cyrotor;
using Cyrotor.Unity.Game;

public class EventConstructionEnded : EventConstructionStatus
{
    public EventConstructionEnded(Cyrotor.Unity.Game.Empire empire, GameEntityGUID context, ConstructibleElement constructibleElement) : base(empire, context, constructibleElement, EventConstructionEnded.Name)
    {
    }
    public static StaticString Name = "EventConstructionEnded";
}
