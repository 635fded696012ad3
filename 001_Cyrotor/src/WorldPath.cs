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
	/// Takes the tiles of a path that the pathfinding found, with the tiles where the mover's
	/// turns end.
	/// </summary>
	public void Build(PathfindingResult pathfindingResult, float movementRatio, int maximumNumberOfTurns, bool ignoreControlPoints)
	{
		this.WorldPositions = pathfindingResult.WorldPath.WorldPositions;
		this.ControlPoints = ignoreControlPoints ? new int[0] : pathfindingResult.WorldPath.ControlPoints;
	}

	/// <summary>
	/// Keeps what is left of the path from the tile the mover stands on; a tile off the path
	/// leaves it whole.
	/// </summary>
	public void Rebuild(WorldPosition currentPosition, IPathfindingContextProvider pathfindingContextProvider, float movementRatio, int maximumNumberOfTurns, PathfindingFlags flags, bool ignoreControlPoints)
	{
		int index = System.Array.IndexOf(this.WorldPositions, currentPosition);
		if (index > 0)
		{
			this.WorldPositions = this.WorldPositions.Skip(index).ToArray();
			this.ControlPoints = this.ControlPoints.Where((int controlPoint) => controlPoint >= index).Select((int controlPoint) => controlPoint - index).ToArray();
		}
	}

	public void Clear()
	{
		this.WorldPositions = new WorldPosition[0];
		this.ControlPoints = new int[0];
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
