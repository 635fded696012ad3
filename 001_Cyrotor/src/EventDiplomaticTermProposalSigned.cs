using Cyrotor;
using Cyrotor.Unity.Event;

/// <summary>
/// A signed term proposal; it stays publicly settable.
/// </summary>
public class EventDiplomaticTermProposalSigned : GameEvent
{
    public EventDiplomaticTermProposalSigned(Empire empire, DiplomaticTermProposal diplomaticTerm) : base(empire, EventDiplomaticTermProposalSigned.Name, new object[0])
    {
        this.DiplomaticTermProposal = diplomaticTerm;
    }

    public static StaticString Name = "EventDiplomaticTermProposalSigned";

    public DiplomaticTermProposal DiplomaticTermProposal { get; set; }
}
