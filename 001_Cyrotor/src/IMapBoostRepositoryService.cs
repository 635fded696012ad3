/*
 * Declares a repository of map boosts keyed by GameEntityGUID and also enumerable as
 * ulong-to-MapBoost pairs. It offers per-empire listing, lookup, removal and a change event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;

public interface IMapBoostRepositoryService : IService, IEnumerable, IRepositoryService<MapBoost>, IEnumerable<MapBoost>, IEnumerable<KeyValuePair<ulong, MapBoost>>
{
	event EventHandler<MapBoostRepositoryChangeEventArgs> MapBoostRepositoryChange;

	int Count { get; }

	/// <summary>
	/// The indexer returns IGameEntity, while TryGetValue gives a typed MapBoost.
	/// </summary>
	IGameEntity this[GameEntityGUID guid] { get; }

	IEnumerable<MapBoost> AsEnumerable(int empireIndex);

	bool Contains(GameEntityGUID guid);

	bool TryGetValue(GameEntityGUID guid, out MapBoost gameEntity);

	void Unregister(IGameEntity gameEntity);

	void Unregister(GameEntityGUID guid);
}
