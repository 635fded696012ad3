// Framework replacement: the world view's culling (global namespace): the culling service keeps
// the world entities it is told of, by type, and which of them are visible, decided again at each
// culling pass (the technique runs one a frame). Nothing is drawn: an entity is visible while its
// transform's game object is active in the scene.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Cyrotor.Unity.Framework;

using UnityEngine;

/// <summary>
/// A world entity whose visibility the culling service keeps.
/// </summary>
public interface IWorldEntityWithCulling
{
    Transform Transform { get; }

    bool Visible { get; set; }

    /// <summary>
    /// Readies the entity before the culling service decides whether it is visible.
    /// </summary>
    bool PrepareForCulling();
}

/// <summary>
/// A culled world entity that the interface anchors its labels to.
/// </summary>
public interface IWorldEntityWithInterfaceConstraintCulling
{
    Vector3 AnchorPosition { get; }
}

public class WorldEntityCullingUpdateEventArgs : EventArgs
{
}

/// <summary>
/// Keeps which world entities are visible.
/// </summary>
public interface IWorldEntityCullingService : IService
{
    event EventHandler<WorldEntityCullingUpdateEventArgs> WorldEntityCullingUpdate;

    /// <summary>
    /// Tells the service of an entity that appeared, moved or changed: its visibility is decided
    /// again.
    /// </summary>
    void Touch(IWorldEntityWithCulling worldEntity);

    /// <summary>
    /// Decides again whether each entity is visible, as the view looks at the world.
    /// </summary>
    void Cull();

    /// <summary>
    /// Gets the visible entities of a type; false when the service keeps none of that type.
    /// </summary>
    bool TryGetVisibleEntities<T>(out ReadOnlyCollection<IWorldEntityWithCulling> visibleEntities);
}

/// <summary>
/// The world entity culling service.
/// </summary>
public class WorldEntityCullingService : IWorldEntityCullingService
{
    private readonly Dictionary<Type, List<IWorldEntityWithCulling>> worldEntitiesByType = new Dictionary<Type, List<IWorldEntityWithCulling>>();

    public event EventHandler<WorldEntityCullingUpdateEventArgs> WorldEntityCullingUpdate;

    public void Touch(IWorldEntityWithCulling worldEntity)
    {
        List<IWorldEntityWithCulling> worldEntities;
        if (!this.worldEntitiesByType.TryGetValue(worldEntity.GetType(), out worldEntities))
        {
            worldEntities = new List<IWorldEntityWithCulling>();
            this.worldEntitiesByType.Add(worldEntity.GetType(), worldEntities);
        }

        if (!worldEntities.Contains(worldEntity))
        {
            worldEntities.Add(worldEntity);
        }

        worldEntity.PrepareForCulling();
        this.Cull();
    }

    public void Cull()
    {
        foreach (IWorldEntityWithCulling worldEntity in this.worldEntitiesByType.Values.SelectMany(worldEntities => worldEntities))
        {
            worldEntity.Visible = worldEntity.Transform != null && worldEntity.Transform.gameObject.activeInHierarchy;
        }

        if (this.WorldEntityCullingUpdate != null)
        {
            this.WorldEntityCullingUpdate(this, new WorldEntityCullingUpdateEventArgs());
        }
    }

    public bool TryGetVisibleEntities<T>(out ReadOnlyCollection<IWorldEntityWithCulling> visibleEntities)
    {
        List<IWorldEntityWithCulling> worldEntities = this.worldEntitiesByType.Where(pair => typeof(T).IsAssignableFrom(pair.Key)).SelectMany(pair => pair.Value).ToList();
        visibleEntities = worldEntities.Where(item => item.Visible && item.Transform != null).ToList().AsReadOnly();
        return worldEntities.Count > 0;
    }
}
