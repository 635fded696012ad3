/*
 * Keeps an index of the game entities that are fast travel nodes, in step with the game entity
 * repository. BindServices first binds IGameEntityRepositoryService, subscribes to its change
 * event and creates the dictionary. Only then does it publish IFastTravelNodeRepositoryService.
 * From then on, each Add of a node entity, each Remove and each Clear in the entity repository is
 * mirrored here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Runtime;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using UnityEngine;

public class FastTravelNodeRepository : GameAncillary, IService, IFastTravelNodeRepositoryService
{
	/// <summary>
	/// This is null until BindServices has run, so Nodes and TryGetNode depend on binding having
	/// happened first.
	/// </summary>
	private Dictionary<ulong, IFastTravelNodeGameEntity> nodes;

	private IGameEntityRepositoryService gameEntityRepositoryService;

    public FastTravelNodeRepository()
    {
    }

	public IEnumerable<IFastTravelNodeGameEntity> Nodes
	{
		get
		{
			return this.nodes.Values;
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return base.BindService<IGameEntityRepositoryService>(serviceContainer, delegate(IGameEntityRepositoryService service)
		{
			this.gameEntityRepositoryService = service;
		});
		this.gameEntityRepositoryService.GameEntityRepositoryChange += this.GameEntityRepositoryService_GameEntityRepositoryChange;
		this.nodes = new Dictionary<ulong, IFastTravelNodeGameEntity>();
		serviceContainer.AddService<IFastTravelNodeRepositoryService>(this);
		yield break;
	}

	public bool TryGetNode(GameEntityGUID guid, out IFastTravelNodeGameEntity nodeEntity)
	{
		return this.nodes.TryGetValue(guid, out nodeEntity);
	}

	/// <summary>
	/// The stored node is cast directly to T, and a found node counts only if the cast result is
	/// not null.
	/// </summary>
	public bool TryGetNode<T>(GameEntityGUID guid, out T nodeEntity) where T : IFastTravelNodeGameEntity
	{
		IFastTravelNodeGameEntity fastTravelNodeGameEntity = null;
		if (this.nodes.TryGetValue(guid, out fastTravelNodeGameEntity))
		{
			nodeEntity = (T)((object)fastTravelNodeGameEntity);
			return !(nodeEntity == null);
		}
		nodeEntity = default(T);
		return false;
	}

	private void GameEntityRepositoryService_GameEntityRepositoryChange(object sender, GameEntityRepositoryChangeEventArgs e)
	{
		switch (e.Action)
		{
		case GameEntityRepositoryChangeAction.Add:
		{
			IFastTravelNodeGameEntity value = null;
			// Entities that are not fast travel nodes fail this typed lookup and are ignored.
			if (this.gameEntityRepositoryService.TryGetValue<IFastTravelNodeGameEntity>(e.GameEntityGuid, out value))
			{
				this.nodes.Add(e.GameEntityGuid, value);
			}
			break;
		}
		case GameEntityRepositoryChangeAction.Remove:
			if (this.nodes.ContainsKey(e.GameEntityGuid))
			{
				this.nodes.Remove(e.GameEntityGuid);
			}
			break;
		case GameEntityRepositoryChangeAction.Clear:
			this.nodes.Clear();
			break;
		}
	}
}
