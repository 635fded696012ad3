/*
 * Interaction-complete event for a successful diplomacy claim: the instigator's GUID goes to the
 * base, the droppable array stays here.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDiplomacyClaimSucceeded : EventInteractionComplete
{
    public EventDiplomacyClaimSucceeded(GameEntityGUID instigatorGUID, IDroppable[] droppables) : base(EventDiplomacyClaimSucceeded.Name, instigatorGUID)
    {
        this.Droppables = droppables;
    }

    public static StaticString Name = "EventDiplomacyClaimSucceeded";

    public IDroppable[] Droppables { get; private set; }
}
