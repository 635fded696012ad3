using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A zone that the mantas explore: a region, and the tiles of it that they have stood on.
/// </summary>
public class MantaZone
{
	public MantaZone(Region region)
	{
		this.Region = region;
		this.ExploredPositions = new HashSet<WorldPosition>();
	}

	public Region Region { get; private set; }

	public HashSet<WorldPosition> ExploredPositions { get; private set; }

	public bool IsExplored
	{
		get
		{
			return this.Region.WorldPositions.All(this.ExploredPositions.Contains);
		}
	}
}
