using System;
using System.Collections;
using Cyrotor.Unity.Framework;

/// <summary>
/// The visibility service: each empire sees the whole map, so a change of visibility only needs
/// telling its listeners.
/// </summary>
public class VisibilityManager : GameAncillary, IService, IVisibilityService
{
	public event EventHandler<VisibilityRefreshedEventArgs> VisibilityRefreshed;

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IVisibilityService>(this);
	}

	/// <summary>
	/// Every tile of the map is explored, by every empire.
	/// </summary>
	public bool IsWorldPositionExploredFor(WorldPosition worldPosition, Empire empire)
	{
		return worldPosition.IsValid;
	}

	/// <summary>
	/// Every tile of the map is seen, by every empire.
	/// </summary>
	public bool IsWorldPositionVisibleFor(WorldPosition worldPosition, Empire empire)
	{
		return worldPosition.IsValid;
	}

	public bool IsWorldPositionVisible(WorldPosition worldPosition, int empireBits)
	{
		return empireBits != 0;
	}

	public void NotifyVisibilityHasChanged(Empire empire)
	{
		if (this.VisibilityRefreshed != null)
		{
			this.VisibilityRefreshed(this, new VisibilityRefreshedEventArgs(empire));
		}
	}
}
