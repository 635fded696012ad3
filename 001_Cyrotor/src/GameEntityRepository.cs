/*
 * Holds each registered game entity by GUID and hands out new GUIDs from a counter that starts at
 * 1 and is saved and restored through XML. Register, Unregister and Swap change the dictionary and
 * raise GameEntityRepositoryChange with Add or Remove. Before that Remove, Unregister raises
 * GameEntityUnregistered carrying the removed entity. Other services, such as the fast travel node
 * index, follow the repository through these events, and BindServices publishes it as
 * IGameEntityRepositoryService.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Cyrotor;
using Cyrotor.Unity.Framework;

using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Gui;

public class GameEntityRepository : GameAncillary, IEnumerable<IGameEntity>, IXmlSerializable, IRepositoryService<IGameEntity>, IService, IEnumerable, IGameEntityRepositoryService, IEnumerable<KeyValuePair<ulong, IGameEntity>>
{
	private EventHandler<GameEntityRepositoryChangeEventArgs> EventGameEntityRepositoryChange;

	private EventHandler<GameEntityUnregisteredEventArgs> EventGameEntityUnregistered;

	private Dictionary<ulong, IGameEntity> entities = new Dictionary<ulong, IGameEntity>();

	/// <summary>
	/// This is the next GUID to hand out; it starts at 1, so the first GUID from a fresh repository
	/// is 1.
	/// </summary>
	private ulong nextAvailableGameEntityGUID = 1UL;

	public event EventHandler<GameEntityRepositoryChangeEventArgs> GameEntityRepositoryChange
	{
		// Both accessors run under the instance lock taken by MethodImplOptions.Synchronized.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.EventGameEntityRepositoryChange = (EventHandler<GameEntityRepositoryChangeEventArgs>)Delegate.Combine(this.EventGameEntityRepositoryChange, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.EventGameEntityRepositoryChange = (EventHandler<GameEntityRepositoryChangeEventArgs>)Delegate.Remove(this.EventGameEntityRepositoryChange, value);
		}
	}

	public event EventHandler<GameEntityUnregisteredEventArgs> GameEntityUnregistered
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.EventGameEntityUnregistered = (EventHandler<GameEntityUnregisteredEventArgs>)Delegate.Combine(this.EventGameEntityUnregistered, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.EventGameEntityUnregistered = (EventHandler<GameEntityUnregisteredEventArgs>)Delegate.Remove(this.EventGameEntityUnregistered, value);
		}
	}

	IEnumerator<IGameEntity> IEnumerable<IGameEntity>.GetEnumerator()
	{
		foreach (IGameEntity gameEntity in this.entities.Values)
		{
			yield return gameEntity;
		}
		yield break;
	}

	/// <summary>
	/// Non-generic enumeration yields KeyValuePair&lt;ulong, IGameEntity&gt; items, while the
	/// IGameEntity enumerator yields the entities alone.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.entities.GetEnumerator();
	}

	public virtual void ReadXml(XmlReader reader)
	{
		// The attribute is read before ReadStartElement, which moves past the start tag that holds
		// it. For example, a save that wrote 57 makes the next GenerateGUID return 57.
		this.nextAvailableGameEntityGUID = reader.GetAttribute<ulong>("NextAvailableGameEntityGUID");
		reader.ReadStartElement();
	}

	public virtual void WriteXml(XmlWriter writer)
	{
		// Only attributes are written and the entities themselves are not stored, so ReadXml
		// restores the counter alone.
		writer.WriteAttributeString("AssemblyQualifiedName", base.GetType().AssemblyQualifiedName);
		writer.WriteAttributeString<ulong>("NextAvailableGameEntityGUID", this.nextAvailableGameEntityGUID);
	}

    public GameEntityRepository()
    {
    }

	public int Count
	{
		get
		{
			return this.entities.Count;
		}
	}

	public IEnumerator GameEntities
	{
		get
		{
			return this.entities.Values.GetEnumerator();
		}
	}

	public IGameEntity this[GameEntityGUID guid]
	{
		get
		{
			return this.entities[guid];
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		serviceContainer.AddService<IGameEntityRepositoryService>(this);
		yield break;
	}

	public bool Contains(GameEntityGUID guid)
	{
		return this.entities.ContainsKey(guid);
	}

	public GameEntityGUID GenerateGUID()
	{
		// Post-increment returns the current value and then advances the counter: with the counter
		// at 1, three calls return 1, 2 and 3.
		ulong result = this.nextAvailableGameEntityGUID++;
		return result;
	}

	public IEnumerator<KeyValuePair<ulong, IGameEntity>> GetEnumerator()
	{
		return this.entities.GetEnumerator();
	}

	public IEnumerable<IGameEntityWithWorldPosition> GetEntitiesAtWorldPositionAsEnumerable(WorldPosition worldPosition)
	{
		// This is a lazy linear scan over every entity; changing the repository while the result
		// is still being enumerated makes the dictionary enumerator throw
		// InvalidOperationException.
		foreach (KeyValuePair<ulong, IGameEntity> kvp in this.entities)
		{
			IGameEntityWithWorldPosition worldPositionable;
			if (kvp.Value is IGameEntityWithWorldPosition)
			{
				worldPositionable = (kvp.Value as IGameEntityWithWorldPosition);
				if (worldPositionable.WorldPosition == worldPosition)
				{
					yield return worldPositionable;
				}
			}
		}
		yield break;
	}

	public void Register(IGameEntity gameEntity)
	{
		if (gameEntity == null)
		{
			throw new ArgumentNullException("gameEntity");
		}
		// Dictionary.Add throws ArgumentException if the GUID is already registered; Swap is the
		// way to replace an entity.
		this.entities.Add(gameEntity.GUID, gameEntity);
		this.OnGameEntityRepositoryChange(GameEntityRepositoryChangeAction.Add, gameEntity.GUID);
	}

	public void Swap(IGameEntity newGameEntity)
	{
		if (newGameEntity == null)
		{
			throw new ArgumentNullException("gameEntity");
		}
		// An entity already stored under the same GUID is removed first, so listeners see Remove
		// followed by Add for that GUID.
		if (this.entities.ContainsKey(newGameEntity.GUID))
		{
			this.Unregister(newGameEntity.GUID);
		}
		this.Register(newGameEntity);
	}

	public bool TryGetValue(GameEntityGUID guid, out IGameEntity gameEntity)
	{
		return this.entities.TryGetValue(guid, out gameEntity);
	}

	public bool TryGetValue<T>(GameEntityGUID guid, out T gameEntity) where T : class, IGameEntity
	{
		IGameEntity gameEntity2;
		if (this.entities.TryGetValue(guid, out gameEntity2))
		{
			// An entity of another type gives null and false, the same result as an unknown GUID.
			gameEntity = (gameEntity2 as T);
			return gameEntity != null;
		}
		gameEntity = default(T);
		return false;
	}

	public void Unregister(IGameEntity gameEntity)
	{
		if (gameEntity == null)
		{
			throw new ArgumentNullException("gameEntity");
		}
		this.Unregister(gameEntity.GUID);
	}

	public void Unregister(GameEntityGUID guid)
	{
		if (this.entities.ContainsKey(guid))
		{
			IGameEntity gameEntity = this.entities[guid];
			// The entity is removed before the events, so handlers no longer find it by GUID but
			// receive it in GameEntityUnregisteredEventArgs.
			this.entities.Remove(guid);
			if (this.EventGameEntityUnregistered != null)
			{
				this.EventGameEntityUnregistered(this, new GameEntityUnregisteredEventArgs(guid, gameEntity));
			}
			// This is raised after GameEntityUnregistered, and that order holds for every removal.
			this.OnGameEntityRepositoryChange(GameEntityRepositoryChangeAction.Remove, guid);
		}
	}

	private void OnGameEntityRepositoryChange(GameEntityRepositoryChangeAction action, ulong gameEntityGuid)
	{
		if (this.EventGameEntityRepositoryChange != null)
		{
			this.EventGameEntityRepositoryChange(this, new GameEntityRepositoryChangeEventArgs(action, gameEntityGuid));
		}
	}
}
