/*
 * Dismantle update for a creeping node that hands its own name, the instigating army and the
 * node's position to the base.
 */
using Cyrotor;
using Cyrotor.Unity.Game;

public class EventDismantleCreepingNodeSucceed : EventDismantleCreepingNodeUpdate
{
    public EventDismantleCreepingNodeSucceed(Cyrotor.Unity.Game.Empire empire, Army instigator, WorldPosition creepingNodeWorldPosition) : base(empire, instigator, creepingNodeWorldPosition, EventDismantleCreepingNodeSucceed.Name)
    {
    }

    /// <summary>
    /// Declared new to hide an inherited Name, and readonly unlike most event names here.
    /// </summary>
    public new static readonly StaticString Name = new StaticString("EventDismantleCreepingNodeSucceed");
}
