/*
 * Declares a service that renders WorldPath objects, updates their current position, removes them,
 * or clears them all.
 */
using Cyrotor.Unity.Framework;

public interface IPathRendererService : IService
{
	void RenderPath(WorldPath worldPath, WorldPosition currentPosition);

	void RefreshCurrentPosition(WorldPath worldPath, WorldPosition newCurrentPosition);

	void RemovePath(WorldPath worldPath);

	void Clear();
}
