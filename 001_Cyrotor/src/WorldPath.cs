using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// A path over the world's tiles, from its first to its last.
/// </summary>
public class WorldPath : IXmlSerializable
{
	public WorldPath()
	{
		this.WorldPositions = new WorldPosition[0];
	}

	public WorldPath(IEnumerable<WorldPosition> worldPositions)
	{
		this.WorldPositions = worldPositions.ToArray();
	}

	public WorldPosition[] WorldPositions { get; private set; }

	/// <summary>
	/// Gets or sets the context of the mover the path was found for, or null.
	/// </summary>
	public PathfindingContext PathfindingContext { get; set; }

	/// <summary>
	/// Gets or sets the indices of the tiles where the mover's turns end on the way.
	/// </summary>
	public int[] ControlPoints { get; set; } = new int[0];

	public int Length
	{
		get
		{
			return this.WorldPositions.Length;
		}
	}

	public WorldPosition Origin
	{
		get
		{
			return (this.WorldPositions.Length == 0) ? WorldPosition.Invalid : this.WorldPositions[0];
		}
	}

	public WorldPosition Destination
	{
		get
		{
			return (this.WorldPositions.Length == 0) ? WorldPosition.Invalid : this.WorldPositions[this.WorldPositions.Length - 1];
		}
	}

	/// <summary>
	/// Writes the tiles: their count, then each tile's row and column.
	/// </summary>
	public void Pack(BinaryWriter writer)
	{
		writer.Write(this.WorldPositions.Length);
		foreach (WorldPosition position in this.WorldPositions)
		{
			writer.Write(position.Row);
			writer.Write(position.Column);
		}
	}

	public void Unpack(BinaryReader reader)
	{
		this.WorldPositions = new WorldPosition[reader.ReadInt32()];
		for (int index = 0; index < this.WorldPositions.Length; index++)
		{
			this.WorldPositions[index] = new WorldPosition(reader.ReadInt16(), reader.ReadInt16());
		}
	}

	public void ReadXml(XmlReader reader)
	{
		string tiles = reader.GetAttribute("Tiles") ?? string.Empty;
		this.WorldPositions = World.ParsePositions(tiles);
		reader.ReadStartElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString("Tiles", string.Join(" ", this.WorldPositions.Select((WorldPosition position) => position.Row + "," + position.Column)));
	}
}
