using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Cyrotor;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// A contract between two empires: one proposes it to the other, with terms; it is negotiated,
/// proposed, then signed or refused. Its terms change only while it is negotiated. Its XML holds
/// its empires, its state and its terms, each under its type's name.
/// </summary>
public class DiplomaticContract : IGameEntity, IDiplomaticContract, IDiplomaticContractManagement, IXmlSerializable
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

	public void ReadXml(XmlReader reader)
	{
		Game game = (Game)Cyrotor.Unity.Framework.Services.GetService<Cyrotor.Unity.Game.IGameService>().Game;
		this.GUID = reader.GetAttribute<ulong>("GUID");
		this.EmpireWhichInitiated = game.GetEmpireByIndex<Empire>(reader.GetAttribute<int>("EmpireWhichInitiated"));
		this.EmpireWhichProposes = game.GetEmpireByIndex<Empire>(reader.GetAttribute<int>("EmpireWhichProposes"));
		this.EmpireWhichReceives = game.GetEmpireByIndex<Empire>(reader.GetAttribute<int>("EmpireWhichReceives"));
		this.State = reader.GetAttribute<DiplomaticContractState>("State");
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement();
		for (int index = 0; index < count; index++)
		{
			reader.Reader.MoveToContent();
			DiplomaticTerm term = (DiplomaticTerm)RuntimeHelpers.GetUninitializedObject(typeof(DiplomaticTerm).Assembly.GetType(reader.Reader.LocalName, true));
			reader.ReadElementSerializable(ref term);
			this.terms.Add(term);
		}
	}

	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("GUID", this.GUID);
		writer.WriteAttributeString<int>("EmpireWhichInitiated", this.EmpireWhichInitiated.Index);
		writer.WriteAttributeString<int>("EmpireWhichProposes", this.EmpireWhichProposes.Index);
		writer.WriteAttributeString<int>("EmpireWhichReceives", this.EmpireWhichReceives.Index);
		writer.WriteAttributeString<DiplomaticContractState>("State", this.State);
		writer.WriteAttributeString<int>("Count", this.terms.Count);
		foreach (DiplomaticTerm term in this.terms)
		{
			DiplomaticTerm value = term;
			writer.WriteElementSerializable(ref value);
		}
	}
}
