using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Cyrotor;

/// <summary>
/// A contract between two empires: one proposes it to the other, with terms; it is negotiated,
/// proposed, then signed or refused. Its terms change only while it is negotiated.
/// </summary>
public class DiplomaticContract : IGameEntity, IDiplomaticContract, IDiplomaticContractManagement
{
	private readonly List<DiplomaticTerm> terms = new List<DiplomaticTerm>();

	public DiplomaticContract(GameEntityGUID guid, Empire empireWhichProposes, Empire empireWhichReceives)
	{
		this.GUID = guid;
		this.EmpireWhichInitiated = empireWhichProposes;
		this.EmpireWhichProposes = empireWhichProposes;
		this.EmpireWhichReceives = empireWhichReceives;
		this.State = DiplomaticContractState.Negotiation;
	}

	public GameEntityGUID GUID { get; private set; }

	public ReadOnlyCollection<DiplomaticTerm> Terms
	{
		get
		{
			return this.terms.AsReadOnly();
		}
	}

	public Empire EmpireWhichInitiated { get; private set; }

	public Empire EmpireWhichProposes { get; private set; }

	public Empire EmpireWhichReceives { get; private set; }

	public DiplomaticContractState State { get; private set; }

	/// <summary>
	/// A contract is declared when all its terms are; else it is negotiated.
	/// </summary>
	public DiplomaticTerm.PropositionMethod GetPropositionMethod()
	{
		return (this.terms.Count > 0 && this.terms.All((DiplomaticTerm term) => term.Definition.PropositionMethod == DiplomaticTerm.PropositionMethod.Declaration)) ? DiplomaticTerm.PropositionMethod.Declaration : DiplomaticTerm.PropositionMethod.Negotiation;
	}

	/// <summary>
	/// Adds a term that fits the contract and is not in it yet, or removes one equal to the given
	/// term.
	/// </summary>
	void IDiplomaticContractManagement.ApplyDiplomaticTermChange(DiplomaticTermChange diplomaticTermChange)
	{
		if (this.State != DiplomaticContractState.Negotiation)
		{
			Diagnostics.LogError("The terms of contract {0} change only while it is negotiated.", this.GUID);
			return;
		}
		DiplomaticTerm term = diplomaticTermChange.DiplomaticTerm;
		if (diplomaticTermChange.Action == CollectionChangeAction.Add)
		{
			if (!term.CanApply(this, new string[0]) || this.terms.Any((DiplomaticTerm other) => other.Equals(term)))
			{
				Diagnostics.LogWarning("The term {0} does not fit contract {1}.", term, this.GUID);
				return;
			}
			this.terms.Add(term);
		}
		else if (diplomaticTermChange.Action == CollectionChangeAction.Remove)
		{
			this.terms.RemoveAll((DiplomaticTerm other) => other.Equals(term));
		}
	}

	void IDiplomaticContractManagement.SetDiplomaticState(DiplomaticContractState destinationState)
	{
		this.State = destinationState;
	}
}
