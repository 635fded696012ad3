/*
 * Service repository of game entities keyed by GUID. It generates GUIDs, looks up, swaps and
 * unregisters entities, lists the entities at a world position, and raises change and
 * unregistration events.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Cyrotor.Unity.Framework;

public
interface IGameEntityRepositoryService : IEnumerable<IGameEntity>, IRepositoryService<IGameEntity>, IService, IEnumerable<KeyValuePair<ulong, IGameEntity>>
{
    event EventHandler<GameEntityRepositoryChangeEventArgs> GameEntityRepositoryChange;

    event EventHandler<GameEntityUnregisteredEventArgs> GameEntityUnregistered;

    int Count { get; }

    /// <summary>
    /// Non-generic enumerator, separate from the IEnumerable implementations.
    /// </summary>
    IEnumerator GameEntities { get; }

    IGameEntity this[GameEntityGUID guid] { get; }
    
    bool Contains(GameEntityGUID guid);

    GameEntityGUID GenerateGUID();

    IEnumerable<IGameEntityWithWorldPosition> GetEntitiesAtWorldPositionAsEnumerable(WorldPosition worldPosition);

    void Swap(IGameEntity newGameEntity);

    bool TryGetValue(GameEntityGUID guid, out IGameEntity gameEntity);
    /// <summary>
    /// Generic overload restricted to reference types that implement IGameEntity.
    /// </summary>
    bool TryGetValue<T>(GameEntityGUID guid, out T gameEntity) where T : class, IGameEntity;

    void Unregister(GameEntityGUID guid);
}
