/*
 * Base game event for construction notices, taking the event name from its subclass and storing
 * the context entity's GUID and the constructible element.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventConstructionStatus : GameEvent
{
    public EventConstructionStatus(Cyrotor.Unity.Game.Empire empire, GameEntityGUID context, ConstructibleElement constructibleElement, StaticString eventName) : base(empire, eventName, new object[0])
    {
        this.Context = context;
        this.ConstructibleElement = constructibleElement;
    }

    public GameEntityGUID Context { get; private set; }

    public ConstructibleElement ConstructibleElement { get; private set; }
}
