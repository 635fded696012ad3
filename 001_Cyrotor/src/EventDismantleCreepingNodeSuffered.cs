/*
 * Dismantle update for a creeping node that forwards its own name, instigating army and node
 * position to the base.
 */
using Cyrotor;
using Cyrotor.Unity.Game;

public class EventDismantleCreepingNodeSuffered : EventDismantleCreepingNodeUpdate
{
    public EventDismantleCreepingNodeSuffered(Cyrotor.Unity.Game.Empire empire, Army instigator, WorldPosition creepingNodeWorldPosition) : base(empire, instigator, creepingNodeWorldPosition, EventDismantleCreepingNodeSuffered.Name)
    {
    }

    /// <summary>
    /// Declared new to hide an inherited Name, and readonly unlike most event names here.
    /// </summary>
    public new static readonly StaticString Name = new StaticString("EventDismantleCreepingNodeSuffered");
}
