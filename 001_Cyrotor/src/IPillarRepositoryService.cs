/*
 * Declares a repository of Pillar entities that enumerates both as pillars and as ulong-keyed
 * pairs. It adds a change event, a count, GUID lookup, per-empire enumeration and unregistration
 * by entity or GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

public interface IPillarRepositoryService : IService, IEnumerable, IEnumerable<Pillar>, IRepositoryService<Pillar>, IEnumerable<KeyValuePair<ulong, Pillar>>
{
	event EventHandler<PillarRepositoryChangeEventArgs> PillarRepositoryChange;

	int Count { get; }

	/// <summary>
	/// The indexer returns the general IGameEntity, while TryGetValue yields a typed Pillar.
	/// </summary>
	IGameEntity this[GameEntityGUID guid] { get; }

	IEnumerable<Pillar> AsEnumerable(int empireIndex);

	bool Contains(GameEntityGUID guid);

	bool TryGetValue(GameEntityGUID guid, out Pillar gameEntity);

	void Unregister(IGameEntity gameEntity);

	void Unregister(GameEntityGUID guid);
}
