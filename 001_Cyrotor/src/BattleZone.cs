/*
 * Maps between three frames: world tiles, positions relative to the center, and grid cells counted
 * from zero. With the default 5 by 5 size, half the size is 2, so grid (0,0) is the center shifted
 * by (-2,-2). For a center at (10,7), grid (4,1) gives relative (2,-1) and then world (12,6). A
 * tile is available when its grid cell lies inside the zone and the stored world parameters
 * contain it.
 */
using System.Collections.Generic;
using System.Linq;
using Cyrotor;

/// <summary>
/// The tiles on which a battle is fought: a grid of rows and columns laid over the world, its
/// center on the encounter's place. A grid position counts from the grid's first row and column,
/// a relative position from its center; the tiles past the world's edge are not available.
/// </summary>
public class BattleZone : IBattleZone
{
	public const int DefaultSize = 5;

	private readonly WorldParameters worldParameters;

	public BattleZone(WorldPosition centerWorldPosition, WorldOrientation forward, WorldParameters worldParameters)
	{
		this.CenterWorldPosition = centerWorldPosition;
		this.Forward = forward;
		this.Width = BattleZone.DefaultSize;
		this.Height = BattleZone.DefaultSize;
		this.worldParameters = worldParameters;
	}

	public WorldPosition CenterWorldPosition { get; private set; }

	public WorldOrientation Forward { get; private set; }

	public int Height { get; private set; }

	public int Width { get; private set; }

	public bool Contains(WorldPosition worldPosition)
	{
		// Converting back to the grid turns the test into rows 0 to Height-1 and columns 0 to
		// Width-1. With center (10,7), world (13,7) becomes grid row 5, which is outside the zone.
		WorldPosition gridPosition = this.ConvertFromWorldToGridPosition(worldPosition);
		return gridPosition.Row >= 0 && gridPosition.Row < this.Height && gridPosition.Column >= 0 && gridPosition.Column < this.Width;
	}

	public bool Contains(WorldPosition positionInWorldReference, WorldParameters worldParameters)
	{
		return this.Contains(positionInWorldReference) && worldParameters.Contains(positionInWorldReference);
	}

	public bool IsWorldPositionAvailable(WorldPosition worldPosition)
	{
		// Uses the world parameters given at construction.
		return this.Contains(worldPosition, this.worldParameters);
	}

	public bool IsGridPositionAvailable(WorldPosition gridPosition)
	{
		return this.IsWorldPositionAvailable(this.ConvertFromGridToWorldPosition(gridPosition));
	}

	public WorldPosition ConvertFromGridToWorldPosition(WorldPosition gridPosition)
	{
		return this.ConvertFromRelativeToWorldPosition(this.ConvertFromGridToRelativePosition(gridPosition));
	}

	public WorldPosition ConvertFromGridToRelativePosition(WorldPosition gridPosition)
	{
		// Integer division puts the center at grid (Height/2, Width/2), which is (2,2) at the
		// default size.
		return new WorldPosition(gridPosition.Row - this.Height / 2, gridPosition.Column - this.Width / 2);
	}

	public WorldPosition ConvertFromRelativeToGridPosition(WorldPosition relativePosition)
	{
		return new WorldPosition(relativePosition.Row + this.Height / 2, relativePosition.Column + this.Width / 2);
	}

	public WorldPosition ConvertFromRelativeToWorldPosition(WorldPosition relativePosition)
	{
		// This is a plain sum with no wrapping. Tiles past the world's edge are not rejected here;
		// IsWorldPositionAvailable rejects them through the world parameters.
		return new WorldPosition(this.CenterWorldPosition.Row + relativePosition.Row, this.CenterWorldPosition.Column + relativePosition.Column);
	}

	public WorldPosition ConvertFromWorldToGridPosition(WorldPosition worldPosition)
	{
		return this.ConvertFromRelativeToGridPosition(this.ConvertFromWorldToRelativePosition(worldPosition));
	}

	public WorldPosition ConvertFromWorldToRelativePosition(WorldPosition worldPosition)
	{
		return new WorldPosition(worldPosition.Row - this.CenterWorldPosition.Row, worldPosition.Column - this.CenterWorldPosition.Column);
	}

	/// <summary>
	/// The available tiles of the zone, row after row.
	/// </summary>
	public IEnumerable<WorldPosition> GetWorldPositions()
	{
		// Tiles come in row-major order: every column of row 0, then row 1. A zone that lies
		// partly past the world's edge yields fewer than Width times Height positions.
		for (int row = 0; row < this.Height; row++)
		{
			for (int column = 0; column < this.Width; column++)
			{
				WorldPosition gridPosition = new WorldPosition(row, column);
				if (this.IsGridPositionAvailable(gridPosition))
				{
					yield return this.ConvertFromGridToWorldPosition(gridPosition);
				}
			}
		}
	}

	public WorldPosition[] GetWorldPositions(WorldParameters worldParameters)
	{
		// Filters the available tiles again by the given parameters, so a tile must fit both these
		// parameters and the stored ones.
		return this.GetWorldPositions().Where(worldParameters.Contains).ToArray();
	}
}
