using System;
using System.Collections;
using Cyrotor.Unity.Framework;

/// <summary>
/// A part of a world view technique that serves the others: the technique binds its services,
/// loads it once every ancillary's services are bound, and unloads it when the technique goes.
/// </summary>
public class WorldViewTechniqueAncillary : Behaviour
{
	/// <summary>
	/// Gets the technique that holds the ancillary; it is set before the services are bound.
	/// </summary>
	public WorldViewTechnique WorldViewTechnique { get; internal set; }

	/// <summary>
	/// Registers this ancillary's services; an override binds the services it needs first.
	/// </summary>
	public virtual IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield break;
	}

	public virtual IEnumerator Load()
	{
		yield break;
	}

	public virtual void Unload()
	{
	}

	/// <summary>
	/// Waits, a frame at a time, until the container holds a service, then hands it on.
	/// </summary>
	protected IEnumerator BindService<T>(IServiceContainer serviceContainer, Action<T> action) where T : class
	{
		return Services.WaitForService<T>(serviceContainer.GetService<T>, action);
	}
}
