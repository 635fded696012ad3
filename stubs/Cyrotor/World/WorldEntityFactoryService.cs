// Framework replacement: the world view's entity factory service (global namespace), which makes
// the game object of a game entity's world entity, keeps it under the entity's id and destroys
// it on release. A world entity of a component type comes from the prefab of that type's name
// among the engine's resources (registered, or else a blank one), with the component added if
// the prefab lacks it.
using System.Collections.Generic;

using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

using UnityEngine;

/// <summary>
/// Makes and keeps the world entities of game entities.
/// </summary>
public interface IWorldEntityFactoryService : IService
{
    /// <summary>
    /// Makes the world entity of a game entity as a component of that type, under a parent.
    /// </summary>
    T Create<T>(GameEntityGUID guid, Transform parent) where T : Component;

    /// <summary>
    /// Destroys the world entity of a game entity.
    /// </summary>
    void Release(GameEntityGUID guid);

    bool TryGetValue(GameEntityGUID guid, out GameObject gameObject);
}

/// <summary>
/// The world entity factory service.
/// </summary>
public class WorldEntityFactoryService : IWorldEntityFactoryService
{
    private readonly Dictionary<GameEntityGUID, GameObject> worldEntities = new Dictionary<GameEntityGUID, GameObject>();

    public T Create<T>(GameEntityGUID guid, Transform parent) where T : Component
    {
        this.Release(guid);
        GameObject prefab = (GameObject)Resources.Load(typeof(T).Name);
        GameObject gameObject = Object.Instantiate<GameObject>(prefab);
        gameObject.name = string.Format("{0} {1}", typeof(T).Name, guid);
        gameObject.SetActive(true);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent, false);
        }

        this.worldEntities.Add(guid, gameObject);
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    public void Release(GameEntityGUID guid)
    {
        GameObject gameObject;
        if (this.worldEntities.TryGetValue(guid, out gameObject))
        {
            this.worldEntities.Remove(guid);
            Object.Destroy(gameObject);
        }
    }

    public bool TryGetValue(GameEntityGUID guid, out GameObject gameObject)
    {
        return this.worldEntities.TryGetValue(guid, out gameObject) && gameObject != null;
    }
}
