/*
 * Declares a resource renderer holding world positions that can be added or removed singly or in
 * bulk, or cleared. The positions can be turned into a WorldArea, and the renderer also takes
 * highlighted and selected region indices.
 */
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

public interface IResourceRendererService : IService
{
	void Add(WorldPosition worldPosition);

	void Add(IEnumerable<WorldPosition> collection);

	void Clear();

	WorldArea FromPositionsToWorldArea();

	void Remove(WorldPosition worldPosition);

	void Remove(IEnumerable<WorldPosition> collection);

	void SetHighlightRegion(int regionIndex);

	void SetSelectedRegion(int regionIndex);
}
