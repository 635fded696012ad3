/*
 * Game event for a creeping node's upgrade; the empire is read from the node, so a null node fails
 * before the body runs, and Silent defaults to false.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCreepingNodeUpgradeComplete : GameEvent
{
    public EventCreepingNodeUpgradeComplete(CreepingNode creepingNode, bool silent = false) : base(creepingNode.Empire, EventCreepingNodeUpgradeComplete.Name, new object[0])
    {
        this.CreepingNode = creepingNode;
        this.Silent = silent;
    }

    public static StaticString Name = "EventCreepingNodeUpgradeComplete";

    public CreepingNode CreepingNode { get; private set; }

    public bool Silent { get; private set; }
}
