/*
 * Keeps the game's encounters in a dictionary keyed by GUID and publishes itself as
 * IEncounterRepositoryService when services are bound. Register adds an encounter, raises
 * EncounterRepositoryChange with Add, and then listens to the encounter's own contender and state
 * events. It re-raises those as the OneEncounter events with itself as sender, so listeners
 * subscribe once rather than to each encounter. Unregister removes by GUID and raises Remove only
 * when something was removed; the Encounter overload also detaches the forwarding handlers. Clear
 * disposes each stored encounter before emptying the dictionary, while Releasing only empties it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Runtime;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

public class EncounterRepository : GameAncillary, IService, IEnumerable, IEnumerable<Encounter>, IEncounterRepositoryService, IRepositoryService<Encounter>
{
	/// <summary>
	/// These are the backing delegates for the four events; each add and remove accessor runs under
	/// the instance lock that MethodImplOptions.Synchronized takes.
	/// </summary>
	private EventHandler<EncounterRepositoryChangeEventArgs> EventEncounterRepositoryChange;

	private EventHandler<EncounterDisposedEventArgs> EventEncounterDisposed;

	private EventHandler<ContenderCollectionChangeEventArgs> EventOneEncounterContenderCollectionChange;

	private EventHandler<EncounterStateChangeEventArgs> EventOneEncounterStateChange;

	/// <summary>
	/// The key is the encounter's GUID as a ulong; GameEntityGUID values convert to this key
	/// implicitly in the lookups below.
	/// </summary>
	private Dictionary<ulong, Encounter> encounters = new Dictionary<ulong, Encounter>();

	public event EventHandler<EncounterRepositoryChangeEventArgs> EncounterRepositoryChange
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.EventEncounterRepositoryChange = (EventHandler<EncounterRepositoryChangeEventArgs>)Delegate.Combine(this.EventEncounterRepositoryChange, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.EventEncounterRepositoryChange = (EventHandler<EncounterRepositoryChangeEventArgs>)Delegate.Remove(this.EventEncounterRepositoryChange, value);
		}
	}

	public event EventHandler<EncounterDisposedEventArgs> EncounterDisposed
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.EventEncounterDisposed = (EventHandler<EncounterDisposedEventArgs>)Delegate.Combine(this.EventEncounterDisposed, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.EventEncounterDisposed = (EventHandler<EncounterDisposedEventArgs>)Delegate.Remove(this.EventEncounterDisposed, value);
		}
	}

	public event EventHandler<ContenderCollectionChangeEventArgs> OneEncounterContenderCollectionChange
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.EventOneEncounterContenderCollectionChange = (EventHandler<ContenderCollectionChangeEventArgs>)Delegate.Combine(this.EventOneEncounterContenderCollectionChange, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.EventOneEncounterContenderCollectionChange = (EventHandler<ContenderCollectionChangeEventArgs>)Delegate.Remove(this.EventOneEncounterContenderCollectionChange, value);
		}
	}

	public event EventHandler<EncounterStateChangeEventArgs> OneEncounterStateChange
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.EventOneEncounterStateChange = (EventHandler<EncounterStateChangeEventArgs>)Delegate.Combine(this.EventOneEncounterStateChange, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.EventOneEncounterStateChange = (EventHandler<EncounterStateChangeEventArgs>)Delegate.Remove(this.EventOneEncounterStateChange, value);
		}
	}

	IEnumerator<Encounter> IEnumerable<Encounter>.GetEnumerator()
	{
		foreach (Encounter encounter in this.encounters.Values)
		{
			yield return encounter;
		}
		yield break;
	}

	/// <summary>
	/// Non-generic enumeration walks the dictionary itself, so it yields KeyValuePair&lt;ulong,
	/// Encounter&gt; items, whereas the generic enumerator yields the encounters.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.encounters.GetEnumerator();
	}

    public EncounterRepository()
    {
    }

	public int Count
	{
		get
		{
			return this.encounters.Count;
		}
	}

	public IGameEntity this[GameEntityGUID guid]
	{
		get
		{
			// This throws KeyNotFoundException for an unknown GUID; TryGetValue is the
			// non-throwing lookup.
			return this.encounters[guid];
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		serviceContainer.AddService<IEncounterRepositoryService>(this);
		yield break;
	}

	public void Clear()
	{
		// Each encounter is disposed and then the dictionary is emptied; no Remove events are
		// raised, and the forwarding handlers stay attached.
		foreach (KeyValuePair<ulong, Encounter> keyValuePair in this.encounters)
		{
			keyValuePair.Value.Dispose();
		}
		this.encounters.Clear();
	}

	public bool Contains(GameEntityGUID guid)
	{
		return this.encounters.ContainsKey(guid);
	}

	public void Register(Encounter encounter)
	{
		if (encounter == null)
		{
			throw new ArgumentNullException("encounter");
		}
		// Dictionary.Add throws ArgumentException for a GUID that is already present, before any
		// event is raised or handler attached.
		this.encounters.Add(encounter.GUID, encounter);
		this.OnEncounterRepositoryChange(EncounterRepositoryChangeAction.Add, encounter.GUID);
		// The handlers are subscribed after the Add event, so changes inside the encounter are
		// forwarded from this point on.
		encounter.ContenderCollectionChange += this.Encounter_ContenderCollectionChange;
		encounter.EncounterStateChange += this.Encounter_EncounterStateChange;
	}

	public bool TryGetValue(GameEntityGUID guid, out Encounter encounter)
	{
		return this.encounters.TryGetValue(guid, out encounter);
	}

	public void Unregister(Encounter encounter)
	{
		if (encounter == null)
		{
			throw new ArgumentNullException("encounter");
		}
		// Handlers are detached even when the GUID is not stored; whether Remove is raised is
		// decided by the GUID overload.
		encounter.ContenderCollectionChange -= this.Encounter_ContenderCollectionChange;
		encounter.EncounterStateChange -= this.Encounter_EncounterStateChange;
		this.Unregister(encounter.GUID);
	}

	public void Unregister(IGameEntity gameEntity)
	{
		if (gameEntity == null)
		{
			throw new ArgumentNullException("gameEntity");
		}
		// This overload removes by GUID only and leaves any forwarding handlers on the entity
		// attached.
		this.Unregister(gameEntity.GUID);
	}

	public void Unregister(GameEntityGUID guid)
	{
		// Remove returns false for an unknown GUID, so unregistering the same encounter twice
		// raises the event only once.
		if (this.encounters.Remove(guid))
		{
			this.OnEncounterRepositoryChange(EncounterRepositoryChangeAction.Remove, guid);
		}
	}

	/// <summary>
	/// This raises EncounterDisposed with the given GUID; the dictionary itself is not changed
	/// here.
	/// </summary>
	public void OnEncounterDisposed(ulong gameEntityGuid)
	{
		if (this.EventEncounterDisposed != null)
		{
			this.EventEncounterDisposed(this, new EncounterDisposedEventArgs(gameEntityGuid));
		}
	}

	protected override void Releasing()
	{
		base.Releasing();
		// This only empties the dictionary; unlike Clear, it does not dispose the encounters.
		this.encounters.Clear();
	}

	private void OnEncounterRepositoryChange(EncounterRepositoryChangeAction action, ulong gameEntityGuid)
	{
		if (this.EventEncounterRepositoryChange != null)
		{
			this.EventEncounterRepositoryChange(this, new EncounterRepositoryChangeEventArgs(action, gameEntityGuid));
		}
	}

	private void Encounter_ContenderCollectionChange(object sender, ContenderCollectionChangeEventArgs e)
	{
		if (this.EventOneEncounterContenderCollectionChange != null)
		{
			// The repository replaces the encounter as sender, while the argument object passes
			// through unchanged.
			this.EventOneEncounterContenderCollectionChange(this, e);
		}
	}

	private void Encounter_EncounterStateChange(object sender, EncounterStateChangeEventArgs e)
	{
		if (this.EventOneEncounterStateChange != null)
		{
			this.EventOneEncounterStateChange(this, e);
		}
	}
}
