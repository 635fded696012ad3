using System.Collections;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// What shows a game entity in the world view: the world controller ignites it with its game
/// entity and the technique's services, and releases it when the entity goes.
/// </summary>
public class WorldEntity : Behaviour
{
	private WorldPosition worldPosition = WorldPosition.Invalid;

	public IGameEntity GameEntity { get; private set; }

	public virtual WorldPosition WorldPosition
	{
		get
		{
			return this.worldPosition;
		}
		set
		{
			this.worldPosition = value;
		}
	}

	public WorldOrientation WorldOrientation { get; set; }

	public Transform Transform
	{
		get
		{
			return base.transform;
		}
	}

	/// <summary>
	/// Binds the world entity to its game entity; it waits a frame first, so that the game ends
	/// making the entity it has just registered.
	/// </summary>
	public virtual IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
	{
		yield return null;
		this.GameEntity = gameEntity;
	}

	public virtual void Release()
	{
		this.GameEntity = null;
	}
}
