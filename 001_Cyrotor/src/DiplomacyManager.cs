/*
 * Holds the game's diplomatic contracts in one dictionary keyed by GUID and publishes itself as
 * four services, so every caller of any of them shares that store. Register, Unregister and Clear
 * raise the repository change event after the store is updated. A contract's state changes through
 * SetDiplomaticContractState, which runs the terms' effects in a fixed order when the state
 * becomes Signed, then notifies the event service. A relation is always set in both directions,
 * with one event for each direction. The XML form is a Count attribute followed by that many
 * contract elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// The game's diplomacy: the relations between the empires and the contracts they make. A
/// contract is registered, negotiated, proposed, then signed or refused; when it is signed, its
/// terms take effect. Each change of a contract's state goes out as an event; a contract still
/// proposed when the server begins a turn is ignored. Its XML holds the contracts.
/// </summary>
public class DiplomacyManager : GameAncillary, IService, IDiplomacyService, IDiplomacyControl, IDiplomaticContractRepositoryService, IDiplomaticContractRepositoryControl, IXmlSerializable
{
	/// <summary>
	/// The key is a ulong, so the indexer, TryGetValue and Unregister look contracts up by a
	/// GameEntityGUID converted to that number.
	/// </summary>
	private readonly Dictionary<ulong, DiplomaticContract> diplomaticContracts = new Dictionary<ulong, DiplomaticContract>();

	public event EventHandler<DiplomaticContractRepositoryChangeEventArgs> DiplomaticContractRepositoryChange;

	public int Count
	{
		get
		{
			return this.diplomaticContracts.Count;
		}
	}

	public IGameEntity this[GameEntityGUID guid]
	{
		get
		{
			// An unknown GUID makes the dictionary throw KeyNotFoundException here; TryGetValue is
			// the lookup that does not throw.
			return this.diplomaticContracts[guid];
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IDiplomacyService>(this);
		serviceContainer.AddService<IDiplomacyControl>(this);
		serviceContainer.AddService<IDiplomaticContractRepositoryService>(this);
		serviceContainer.AddService<IDiplomaticContractRepositoryControl>(this);
	}

	public void OnServerBeginTurn()
	{
		// The proposed contracts are copied to an array before any state changes. The set that is
		// ignored is the one that was proposed when the turn began, whatever the state changes or
		// their event handlers do to the store.
		foreach (DiplomaticContract diplomaticContract in this.diplomaticContracts.Values.Where((DiplomaticContract contract) => contract.State == DiplomaticContractState.Proposed).ToArray())
		{
			this.SetDiplomaticContractState(diplomaticContract, DiplomaticContractState.Ignored);
		}
	}

	/// <summary>
	/// Sets the relation of each empire with the other, and tells each.
	/// </summary>
	public void SetDiplomaticRelationStateBetweenEmpires(Empire empireA, Empire empireB, StaticString diplomaticRelationStateName)
	{
		this.SetDiplomaticRelationState(empireA, empireB, diplomaticRelationStateName);
		this.SetDiplomaticRelationState(empireB, empireA, diplomaticRelationStateName);
	}

	/// <summary>
	/// Moves a contract to a state; a contract that is signed applies its terms' effects, with
	/// the effects that come before and after the signature.
	/// </summary>
	public void SetDiplomaticContractState(DiplomaticContract diplomaticContract, DiplomaticContractState destinationState)
	{
		// The old state is kept so that the event reports both the old state and the new one.
		DiplomaticContractState lastState = diplomaticContract.State;
		// The order matters. Preprocessor effects run while the contract still has its old state.
		// ApplyEffects and then the postprocessor effects run only once it is Signed, so every
		// postprocessor effect comes after all the terms' effects.
		if (destinationState == DiplomaticContractState.Signed)
		{
			foreach (IDiplomaticTermWithSignaturePreprocessorEffect term in diplomaticContract.Terms.OfType<IDiplomaticTermWithSignaturePreprocessorEffect>())
			{
				term.ApplySignaturePreprocessorEffects();
			}
		}
		((IDiplomaticContractManagement)diplomaticContract).SetDiplomaticState(destinationState);
		if (destinationState == DiplomaticContractState.Signed)
		{
			foreach (IDiplomaticTermManagement term in diplomaticContract.Terms.OfType<IDiplomaticTermManagement>())
			{
				term.ApplyEffects();
			}
			foreach (IDiplomaticTermWithSignaturePostprocessorEffect term in diplomaticContract.Terms.OfType<IDiplomaticTermWithSignaturePostprocessorEffect>())
			{
				term.ApplySignaturePostprocessorEffects();
			}
		}
		IEventService eventService = Services.GetService<IEventService>();
		// Without an event service, the state still changes but nobody is told.
		if (eventService != null)
		{
			eventService.Notify(new EventDiplomaticContractStateChange(diplomaticContract, lastState));
		}
	}

	/// <summary>
	/// Gets the contract that the first empire negotiates or proposes to the second.
	/// </summary>
	public bool TryGetActiveDiplomaticContract(Empire empireWhichProposes, Empire empireWhichReceives, out DiplomaticContract diplomaticContract)
	{
		// The search is one-way. A contract that A proposes to B is not found when the query asks
		// for B to A. Signed, refused and ignored contracts are skipped.
		diplomaticContract = this.diplomaticContracts.Values.FirstOrDefault((DiplomaticContract contract) => contract.EmpireWhichProposes == empireWhichProposes && contract.EmpireWhichReceives == empireWhichReceives && (contract.State == DiplomaticContractState.Negotiation || contract.State == DiplomaticContractState.Proposed));
		return diplomaticContract != null;
	}

	public void Register(DiplomaticContract instance)
	{
		// Dictionary.Add throws on a GUID that is already stored. In that case the Add event is
		// never raised, because it comes after the insert.
		this.diplomaticContracts.Add(instance.GUID, instance);
		this.OnDiplomaticContractRepositoryChange(DiplomaticContractRepositoryChangeAction.Add, instance);
	}

	public void Unregister(DiplomaticContract instance)
	{
		this.Unregister(instance.GUID);
	}

	public void Unregister(IGameEntity gameEntity)
	{
		this.Unregister(gameEntity.GUID);
	}

	public void Unregister(GameEntityGUID guid)
	{
		DiplomaticContract diplomaticContract;
		// An unknown GUID is a no-op and raises no event.
		if (this.diplomaticContracts.TryGetValue(guid, out diplomaticContract))
		{
			this.diplomaticContracts.Remove(guid);
			this.OnDiplomaticContractRepositoryChange(DiplomaticContractRepositoryChangeAction.Remove, diplomaticContract);
		}
	}

	public void Clear()
	{
		this.diplomaticContracts.Clear();
		// One Clear event with a null contract stands for every removed contract.
		this.OnDiplomaticContractRepositoryChange(DiplomaticContractRepositoryChangeAction.Clear, null);
	}

	public bool Contains(GameEntityGUID guid)
	{
		return this.diplomaticContracts.ContainsKey(guid);
	}

	public IEnumerable<DiplomaticContract> FindAll(Predicate<DiplomaticContract> match)
	{
		// The matches are copied to an array, so later registrations do not change the result.
		return this.diplomaticContracts.Values.Where((DiplomaticContract contract) => match(contract)).ToArray();
	}

	public bool TryGetValue(GameEntityGUID guid, out DiplomaticContract gameEntity)
	{
		return this.diplomaticContracts.TryGetValue(guid, out gameEntity);
	}

	public IEnumerator<DiplomaticContract> GetEnumerator()
	{
		return this.diplomaticContracts.Values.GetEnumerator();
	}

	IEnumerator<KeyValuePair<ulong, DiplomaticContract>> IEnumerable<KeyValuePair<ulong, DiplomaticContract>>.GetEnumerator()
	{
		return this.diplomaticContracts.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public void ReadXml(XmlReader reader)
	{
		// The Count attribute says how many contract elements follow. Each one is read into a
		// fresh placeholder contract, filled by the serializer and then registered, so loading
		// raises one Add event per contract and throws on a duplicate GUID.
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement();
		for (int index = 0; index < count; index++)
		{
			DiplomaticContract diplomaticContract = new DiplomaticContract(GameEntityGUID.Zero, null, null);
			reader.ReadElementSerializable(ref diplomaticContract);
			this.Register(diplomaticContract);
		}
	}

	public void WriteXml(XmlWriter writer)
	{
		// The count is written before the elements so that ReadXml knows how many to read.
		writer.WriteAttributeString<int>("Count", this.diplomaticContracts.Count);
		foreach (DiplomaticContract diplomaticContract in this.diplomaticContracts.Values)
		{
			// The foreach variable cannot be passed by ref, so it is copied to a local first.
			DiplomaticContract value = diplomaticContract;
			writer.WriteElementSerializable(ref value);
		}
	}

	protected override void Releasing()
	{
		base.Releasing();
		// Unlike Clear, releasing empties the store without raising the repository change event.
		this.diplomaticContracts.Clear();
	}

	private void SetDiplomaticRelationState(Empire empire, Empire otherEmpire, StaticString diplomaticRelationStateName)
	{
		DiplomaticRelation diplomaticRelation = empire.GetAgency<DepartmentOfForeignAffairs>().GetDiplomaticRelation(otherEmpire);
		// The previous state name is captured before the state is replaced, so that the event
		// carries both names.
		StaticString previousName = diplomaticRelation.State.Name;
		diplomaticRelation.State = new DiplomaticRelationState(diplomaticRelationStateName);
		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventDiplomaticRelationStateChange(empire, otherEmpire, diplomaticRelationStateName, previousName));
		}
	}

	private void OnDiplomaticContractRepositoryChange(DiplomaticContractRepositoryChangeAction action, DiplomaticContract diplomaticContract)
	{
		if (this.DiplomaticContractRepositoryChange != null)
		{
			this.DiplomaticContractRepositoryChange(this, new DiplomaticContractRepositoryChangeEventArgs(action, diplomaticContract));
		}
	}
}
