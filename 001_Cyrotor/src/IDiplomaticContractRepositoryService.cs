/*
 * Service view of diplomatic contracts keyed by ulong, with a change event, a count, GUID lookups
 * and a predicate search.
 */
using System;
using System.Collections.Generic;

using Cyrotor.Unity.Framework;

public
interface IDiplomaticContractRepositoryService : IService, IEnumerable<KeyValuePair<ulong, DiplomaticContract>>
{
    event EventHandler<DiplomaticContractRepositoryChangeEventArgs> DiplomaticContractRepositoryChange;

    int Count { get; }

    /// <summary>
    /// The indexer yields an IGameEntity, while TryGetValue yields a DiplomaticContract.
    /// </summary>
    IGameEntity this[GameEntityGUID guid] { get; }

    bool Contains(GameEntityGUID guid);

    IEnumerable<DiplomaticContract> FindAll(Predicate<DiplomaticContract> match);

    bool TryGetValue(GameEntityGUID guid, out DiplomaticContract gameEntity);
}
