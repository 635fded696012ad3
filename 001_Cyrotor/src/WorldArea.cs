using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A set of tiles, in the order they were added.
/// </summary>
public class WorldArea
{
	public WorldArea(IEnumerable<WorldPosition> worldPositions)
	{
		this.WorldPositions = worldPositions.Distinct().ToList();
	}

	public List<WorldPosition> WorldPositions { get; private set; }

	/// <summary>
	/// The area with the ring of tiles around it added, inside the map.
	/// </summary>
	public WorldArea Grow(WorldParameters worldParameters)
	{
		List<WorldPosition> grown = new List<WorldPosition>(this.WorldPositions);
		foreach (WorldPosition worldPosition in this.WorldPositions)
		{
			for (int orientation = 0; orientation < (int)WorldOrientation.Count; orientation++)
			{
				WorldPosition neighbour = worldParameters.GetNeighbourTile(worldPosition, (WorldOrientation)orientation);
				if (neighbour.IsValid)
				{
					grown.Add(neighbour);
				}
			}
		}
		return new WorldArea(grown);
	}
}
