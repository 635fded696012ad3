using System;
using Cyrotor.Xml;
using IXmlSerializable = Cyrotor.Xml.Serialization.IXmlSerializable;

/// <summary>
/// A tile of the world map, by row and column; (-1, -1) is the invalid position.
/// </summary>
public struct WorldPosition : IEquatable<WorldPosition>, IXmlSerializable
{
	public static readonly WorldPosition Invalid = new WorldPosition(-1, -1);

	public static readonly WorldPosition Zero = new WorldPosition(0, 0);

	public WorldPosition(int row, int column)
	{
		this.Row = (short)row;
		this.Column = (short)column;
	}

	public short Row { get; set; }

	public short Column { get; set; }

	public bool IsValid
	{
		get
		{
			return this.Row >= 0 && this.Column >= 0;
		}
	}

	/// <summary>
	/// Gets the tiles next to this one that lie on the map, in the order of the orientations.
	/// </summary>
	public System.Collections.Generic.List<WorldPosition> GetNeighbours(WorldParameters worldParameters)
	{
		System.Collections.Generic.List<WorldPosition> neighbours = new System.Collections.Generic.List<WorldPosition>();
		for (int orientation = 0; orientation < (int)WorldOrientation.Count; orientation++)
		{
			WorldPosition neighbour = worldParameters.GetNeighbourTile(this, (WorldOrientation)orientation);
			if (worldParameters.Contains(neighbour))
			{
				neighbours.Add(neighbour);
			}
		}
		return neighbours;
	}

	/// <summary>
	/// The number of tiles from one position to another; in a cyclic world, the columns wrap
	/// around, and the shorter way counts.
	/// </summary>
	public static int GetDistance(WorldPosition start, WorldPosition end, bool isCyclicWorld, int columns)
	{
		int deltaX = (end.Column - (end.Row - (end.Row & 1)) / 2) - (start.Column - (start.Row - (start.Row & 1)) / 2);
		int deltaZ = end.Row - start.Row;
		int distance = (Math.Abs(deltaX) + Math.Abs(deltaZ) + Math.Abs(deltaX + deltaZ)) / 2;
		if (isCyclicWorld)
		{
			distance = Math.Min(distance, Math.Min(WorldPosition.GetDistance(start, new WorldPosition(end.Row, end.Column + columns), false, columns), WorldPosition.GetDistance(start, new WorldPosition(end.Row, end.Column - columns), false, columns)));
		}
		return distance;
	}

	public static bool operator ==(WorldPosition left, WorldPosition right)
	{
		return left.Row == right.Row && left.Column == right.Column;
	}

	public static bool operator !=(WorldPosition left, WorldPosition right)
	{
		return !(left == right);
	}

	public bool Equals(WorldPosition other)
	{
		return this == other;
	}

	public override bool Equals(object obj)
	{
		return obj is WorldPosition && this == (WorldPosition)obj;
	}

	public override int GetHashCode()
	{
		return (this.Row << 16) | (ushort)this.Column;
	}

	public override string ToString()
	{
		return string.Format("({0}, {1})", this.Row, this.Column);
	}

	public void ReadXml(XmlReader reader)
	{
		this.Row = reader.GetAttribute<short>("Row");
		this.Column = reader.GetAttribute<short>("Column");
		reader.ReadStartElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString<short>("Row", this.Row);
		writer.WriteAttributeString<short>("Column", this.Column);
	}
}
