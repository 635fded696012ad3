using System.Xml.Serialization;

/// <summary>
/// The size of the world map: rows of hexagonal tiles, odd rows shifted half a tile east.
/// </summary>
public class WorldParameters
{
	[XmlAttribute]
	public int Rows { get; set; }

	[XmlAttribute]
	public int Columns { get; set; }

	/// <summary>
	/// Gets or sets whether the columns wrap around, the east edge touching the west one.
	/// </summary>
	[XmlAttribute]
	public bool IsCyclicWorld { get; set; }

	public bool Contains(WorldPosition worldPosition)
	{
		return worldPosition.IsValid && worldPosition.Row < this.Rows && worldPosition.Column < this.Columns;
	}

	/// <summary>
	/// The tile next to a position in a direction, or the invalid position past the map's edge.
	/// </summary>
	public WorldPosition GetNeighbourTile(WorldPosition worldPosition, WorldOrientation orientation)
	{
		bool oddRow = (worldPosition.Row & 1) == 1;
		int row = worldPosition.Row;
		int column = worldPosition.Column;
		switch (orientation)
		{
		case WorldOrientation.East:
			column++;
			break;
		case WorldOrientation.West:
			column--;
			break;
		case WorldOrientation.SouthEast:
			row--;
			column += oddRow ? 1 : 0;
			break;
		case WorldOrientation.SouthWest:
			row--;
			column -= oddRow ? 0 : 1;
			break;
		case WorldOrientation.NorthEast:
			row++;
			column += oddRow ? 1 : 0;
			break;
		case WorldOrientation.NorthWest:
			row++;
			column -= oddRow ? 0 : 1;
			break;
		default:
			return WorldPosition.Invalid;
		}
		WorldPosition neighbour = new WorldPosition(row, column);
		return this.Contains(neighbour) ? neighbour : WorldPosition.Invalid;
	}
}
