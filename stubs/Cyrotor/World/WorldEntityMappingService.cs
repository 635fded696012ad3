// Framework replacement: the world view's entity mapping service (global namespace), which gives
// the prefab that a mapping name names for a world entity. A mapping name is the path of its
// prefab among the engine's resources, where a prefab that no one registered is a blank one.
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation.Advanced;

using UnityEngine;

/// <summary>
/// Gives the prefabs of world entities by mapping name.
/// </summary>
public interface IWorldEntityMappingService : IService
{
    /// <summary>
    /// Gets the prefab that the mapping name gives for the entity.
    /// </summary>
    GameObject GetPrefab(object entity, string mappingName, InterpreterContext context);

    /// <summary>
    /// Makes a copy of the prefab that the mapping name gives for the entity; null when the
    /// mapping name is missing.
    /// </summary>
    GameObject Instantiate(object entity, string mappingName, InterpreterContext context = null);

    /// <summary>
    /// Gets the name of the prefab last given.
    /// </summary>
    string LastInstanciedObjectAssetName();

    /// <summary>
    /// Gets the resource path of the prefab last given.
    /// </summary>
    string LastInstanciedObjectAssetPath();
}

/// <summary>
/// The world entity mapping service.
/// </summary>
public class WorldEntityMappingService : IWorldEntityMappingService
{
    private string lastAssetPath;

    public GameObject GetPrefab(object entity, string mappingName, InterpreterContext context)
    {
        if (string.IsNullOrEmpty(mappingName))
        {
            Cyrotor.Diagnostics.LogError("Invalid null mapping name.");
            return null;
        }

        this.lastAssetPath = mappingName;
        return Resources.Load(mappingName) as GameObject;
    }

    public GameObject Instantiate(object entity, string mappingName, InterpreterContext context = null)
    {
        GameObject prefab = this.GetPrefab(entity, mappingName, context);
        return prefab != null ? Object.Instantiate<GameObject>(prefab) : null;
    }

    public string LastInstanciedObjectAssetName()
    {
        return this.lastAssetPath == null ? null : this.lastAssetPath.Substring(this.lastAssetPath.LastIndexOf('/') + 1);
    }

    public string LastInstanciedObjectAssetPath()
    {
        return this.lastAssetPath;
    }
}
