using System;
using System.Collections;
using Cyrotor.Unity.Framework;

/// <summary>
/// A part of the game that serves the others: the game binds its services, tells it when the
/// world is loaded and releases it at the end.
/// </summary>
public class GameAncillary
{
	/// <summary>
	/// Registers this ancillary's services; an override binds the services it needs first.
	/// </summary>
	public virtual IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield break;
	}

	public virtual IEnumerator OnWorldLoaded(World world)
	{
		yield break;
	}

	public void Release()
	{
		this.Releasing();
	}

	/// <summary>
	/// Waits, a frame at a time, until the container holds a service, then hands it on.
	/// </summary>
	protected IEnumerator BindService<T>(IServiceContainer serviceContainer, Action<T> action) where T : class
	{
		return Services.WaitForService<T>(serviceContainer.GetService<T>, action);
	}

	protected virtual void Releasing()
	{
	}
}
