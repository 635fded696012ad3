using System;
using Cyrotor.Unity.Framework;

/// <summary>
/// What each empire sees; told when that may have changed.
/// </summary>
public interface IVisibilityService : IService
{
	event EventHandler<VisibilityRefreshedEventArgs> VisibilityRefreshed;

	bool IsWorldPositionExploredFor(WorldPosition worldPosition, Empire empire);

	bool IsWorldPositionVisibleFor(WorldPosition worldPosition, Empire empire);

	void NotifyVisibilityHasChanged(Empire empire);
}
