/*
 * Generic base for world cursor targets. It pairs this component with a sibling world entity
 * component of type T on the same game object and exposes that entity's world position. The entity
 * is looked up only after the base Start coroutine has finished, so WorldEntity, and every derived
 * accessor built on it, is null until then. It is set back to null after the base OnDestroy.
 */
#region

using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

#endregion

/// <summary>
///     Abstract base class for cursor targetable world entity.
/// </summary>
/// <typeparam name="T"></typeparam>
/// <seealso cref="AbstractEntityWorldCursorTarget" />
/// <seealso cref="IWorldPositionable" />
public abstract class EntityWorldCursorTarget<T> : AbstractEntityWorldCursorTarget, IWorldPositionable where T : WorldEntity
{
    #region Constructors and Destructors

    protected EntityWorldCursorTarget()
    {
    }
    #endregion

    #region Public Properties

    public T WorldEntity { get; private set; }

    public WorldPosition WorldPosition
    {
        // With no entity, the position is WorldPosition.Invalid rather than a default position.
        get { return this.WorldEntity == null ? WorldPosition.Invalid : this.WorldEntity.WorldPosition; }
    }
    #endregion

    #region Methods
    protected override IEnumerator Start()
    {
        // The base start-up must finish before the sibling lookup.
        yield return base.Start();

        this.WorldEntity = this.GetComponent<T>();
        if (this.WorldEntity == null)
        {
            // A missing sibling is only logged; WorldEntity stays null and the derived targets
            // fall back to their null branches.
            Diagnostics.LogError("Cannot find a sibbling world entity component [{0}] in on parent game object [{1}].", typeof(T), this.gameObject.name);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.WorldEntity = null;
    }
    #endregion
}
