/*
 * Declares a repository of TerraformDevice entities, enumerable as devices and as ulong-keyed
 * pairs. It adds a change event, a count, a GUID indexer returning IGameEntity, per-empire
 * enumeration, a typed try-get and unregistration by entity or GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

public interface ITerraformDeviceRepositoryService : IService, IEnumerable, IRepositoryService<TerraformDevice>, IEnumerable<TerraformDevice>, IEnumerable<KeyValuePair<ulong, TerraformDevice>>
{
	event EventHandler<TerraformDeviceRepositoryChangeEventArgs> TerraformDeviceRepositoryChange;

	int Count { get; }

	IGameEntity this[GameEntityGUID guid] { get; }

	IEnumerable<TerraformDevice> AsEnumerable(int empireIndex);

	bool Contains(GameEntityGUID guid);

    bool TryGetValue(GameEntityGUID guid, out TerraformDevice gameEntity);

    void Unregister(IGameEntity gameEntity);

    void Unregister(GameEntityGUID guid);
}
