using System;
using Cyrotor.Unity.Framework;

/// <summary>
/// What each empire sees; told when that may have changed.
/// </summary>
public interface IVisibilityService : IService
{
	event EventHandler<VisibilityRefreshedEventArgs> VisibilityRefreshed;

	bool IsWorldPositionExploredFor(WorldPosition worldPosition, Empire empire);

	/// <summary>
	/// Whether one of the empires of the bits sees the tile.
	/// </summary>
	bool IsWorldPositionVisible(WorldPosition worldPosition, int empireBits);

	void NotifyVisibilityHasChanged(Empire empire);

	bool IsWorldPositionVisibleFor(WorldPosition worldPosition, Empire empire);
}
