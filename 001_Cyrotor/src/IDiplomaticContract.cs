/*
 * Read-only view of a diplomatic contract: its terms, its initiating, proposing and receiving
 * empires, its state and its proposition method.
 */
using System.Collections.ObjectModel;

public
interface IDiplomaticContract
{
    ReadOnlyCollection<DiplomaticTerm> Terms { get; }

    Empire EmpireWhichInitiated { get; }

    Empire EmpireWhichProposes { get; }

    Empire EmpireWhichReceives { get; }

    DiplomaticContractState State { get; }

    DiplomaticTerm.PropositionMethod GetPropositionMethod();
}
