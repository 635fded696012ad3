using System.Collections.Generic;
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
