/*
 * Plain event, not tied to an empire, carrying a diplomatic contract and the state it held before
 * the change; the new state is not stored on the event.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventDiplomaticContractStateChange : Event
{
    public EventDiplomaticContractStateChange(DiplomaticContract diplomaticContract, DiplomaticContractState lastState) : base(EventDiplomaticContractStateChange.Name, new object[0])
    {
        this.DiplomaticContract = diplomaticContract;
        this.LastState = lastState;
    }

    public static StaticString Name = "EventDiplomaticContractStateChange";

    public DiplomaticContract DiplomaticContract { get; private set; }

    public DiplomaticContractState LastState { get; private set; }
}
