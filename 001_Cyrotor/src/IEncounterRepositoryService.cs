/*
 * Service repository of encounters with GUID lookups, clearing and unregistering, which raises
 * events for repository changes, disposals, and any one encounter's contender or state changes.
 */
using System;

using Cyrotor.Unity.Framework;
using System.Collections.Generic;

public
interface IEncounterRepositoryService : IService, IEnumerable<Encounter>, IRepositoryService<Encounter>
{
    event EventHandler<EncounterRepositoryChangeEventArgs> EncounterRepositoryChange;

    event EventHandler<EncounterDisposedEventArgs> EncounterDisposed;

    event EventHandler<ContenderCollectionChangeEventArgs> OneEncounterContenderCollectionChange;

    event EventHandler<EncounterStateChangeEventArgs> OneEncounterStateChange;

    int Count { get; }

    /// <summary>
    /// The indexer yields an IGameEntity, while TryGetValue yields an Encounter.
    /// </summary>
    IGameEntity this[GameEntityGUID guid] { get; }

    void Clear();

    bool Contains(GameEntityGUID guid);

    /// <summary>
    /// Takes a raw ulong GUID, unlike the members that take GameEntityGUID.
    /// </summary>
    void OnEncounterDisposed(ulong gameEntityGuid);

    bool TryGetValue(GameEntityGUID guid, out Encounter gameEntity);

    void Unregister(IGameEntity gameEntity);
    
    void Unregister(GameEntityGUID guid);
}
