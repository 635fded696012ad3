/*
 * Carries a dismantle update about a creeping node. The empire and title go to the GameEvent base;
 * the instigating army and the node position are kept here, read-only after construction.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDismantleCreepingNodeUpdate : GameEvent
{
	public EventDismantleCreepingNodeUpdate(Cyrotor.Unity.Game.Empire empire, Army instigator, WorldPosition creepingNodeWorldPosition, Cyrotor.StaticString title)
		: base(empire, title)
	{
		Instigator = instigator;
		CreepingNodeWorldPosition = creepingNodeWorldPosition;
	}

	public Army Instigator { get; private set; }

	public WorldPosition CreepingNodeWorldPosition { get; private set; }
}
