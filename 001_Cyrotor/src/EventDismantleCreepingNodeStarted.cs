/*
 * Dismantle update for a creeping node that passes its own name, the instigating army and the
 * node's world position to the base.
 */
using Cyrotor;
using Cyrotor.Unity.Game;

public class EventDismantleCreepingNodeStarted : EventDismantleCreepingNodeUpdate
{
    public EventDismantleCreepingNodeStarted(Cyrotor.Unity.Game.Empire empire, Army instigator, WorldPosition creepingNodeWorldPosition) : base(empire, instigator, creepingNodeWorldPosition, EventDismantleCreepingNodeStarted.Name)
    {
    }

    /// <summary>
    /// Declared new to hide an inherited Name, and readonly unlike most event names here.
    /// </summary>
    public new static readonly StaticString Name = new StaticString("EventDismantleCreepingNodeStarted");
}
