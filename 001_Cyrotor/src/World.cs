using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cyrotor.IO;
using Cyrotor.Utilities.Maps;

/// <summary>
/// The world map: its size, its regions, its rivers and the layers of its atlas. It is read from a
/// world file, whose regions and rivers list their tiles; the terrain of a tile is its region's.
/// </summary>
public class World
{
	public World(WorldParameters worldParameters, Region[] regions)
	{
		this.WorldParameters = worldParameters;
		this.Regions = regions;
		this.Rivers = new WorldRiver[0];
		this.Atlas = new WorldAtlas();
		GridMap<short> regionMap = new GridMap<short>(WorldAtlas.Maps.Regions, worldParameters.Rows, worldParameters.Columns);
		for (int row = 0; row < worldParameters.Rows; row++)
		{
			for (int column = 0; column < worldParameters.Columns; column++)
			{
				regionMap.SetValue(row, column, -1);
			}
		}
		foreach (Region region in regions)
		{
			foreach (WorldPosition worldPosition in region.WorldPositions)
			{
				regionMap.SetValue(worldPosition, (short)region.Index);
			}
		}
		this.Atlas.RegisterMap(regionMap);
		this.Atlas.RegisterMap(new GridMap<Army>(WorldAtlas.Maps.Armies, worldParameters.Rows, worldParameters.Columns));
	}

	public WorldParameters WorldParameters { get; private set; }

	/// <summary>
	/// Reads the map of a world file: &lt;World Rows Columns&gt; with a &lt;Region Name Flags
	/// Tiles="row,column ..."&gt; per region, indexed in order. Each region is built from its
	/// binary form, with the borders its tiles share with the other regions.
	/// </summary>
	public static World Load(XElement world)
	{
		WorldParameters worldParameters = new WorldParameters
		{
			Rows = (int)world.Attribute("Rows"),
			Columns = (int)world.Attribute("Columns")
		};
		List<XElement> definitions = world.Elements("Region").ToList();
		List<WorldPosition[]> tiles = definitions.Select((XElement definition) => World.ParsePositions((string)definition.Attribute("Tiles"))).ToList();
		Region[] regions = new Region[definitions.Count];
		for (int index = 0; index < regions.Length; index++)
		{
			WorldPosition[] regionTiles = tiles[index];
			List<Region.Border> borders = new List<Region.Border>();
			for (int other = 0; other < regions.Length; other++)
			{
				if (other == index)
				{
					continue;
				}
				WorldPosition[] shared = regionTiles.Where((WorldPosition tile) => Enumerable.Range(0, (int)WorldOrientation.Count).Any((int orientation) => tiles[other].Contains(worldParameters.GetNeighbourTile(tile, (WorldOrientation)orientation)))).ToArray();
				if (shared.Length > 0)
				{
					borders.Add(new Region.Border(other, shared));
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write((short)index);
				writer.Write((string)definitions[index].Attribute("Name"));
				writer.Write(string.Empty);
				writer.Write((uint)(RegionFlags)Enum.Parse(typeof(RegionFlags), (string)definitions[index].Attribute("Flags")));
				writer.Write(Region.MagicNumber);
				writer.Write((byte)0);
				writer.Write(regionTiles[0].Row);
				writer.Write(regionTiles[0].Column);
				writer.Write(borders.Count);
				foreach (Region.Border border in borders)
				{
					((IBinarySerializable)border).Serialize(writer);
				}
				writer.Write(0);
				writer.Write(regionTiles[0].Row);
				writer.Write(regionTiles[0].Column);
				writer.Write(regionTiles.Max((WorldPosition tile) => Math.Max(Math.Abs(tile.Row - regionTiles[0].Row), Math.Abs(tile.Column - regionTiles[0].Column))));
				stream.Position = 0;
				Region region = new Region();
				((IBinarySerializable)region).Deserialize(new BinaryReader(stream));
				region.WorldPositions = regionTiles;
				region.PointOfInterests = new PointOfInterest[0];
				regions[index] = region;
			}
		}
		return new World(worldParameters, regions)
		{
			Rivers = world.Elements("River").Select((XElement river, int index) => new WorldRiver((short)index, World.ParsePositions((string)river.Attribute("Tiles")))).ToArray()
		};
	}

	/// <summary>
	/// Reads positions written "row,column row,column ...".
	/// </summary>
	public static WorldPosition[] ParsePositions(string text)
	{
		return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select((string pair) => pair.Split(',')).Select((string[] pair) => new WorldPosition(int.Parse(pair[0]), int.Parse(pair[1]))).ToArray();
	}

	public Region[] Regions { get; private set; }

	/// <summary>
	/// Picks a tile of each land region among those the filter lets through, at random from the
	/// seed, so that every peer that gives the same seed picks the same tiles.
	/// </summary>
	public WorldPosition[] PickTilePerLandRegion(int seed, Func<WorldPosition, bool> filter)
	{
		System.Random random = new System.Random(seed);
		return this.Regions.Where((Region region) => region.IsLand).Select((Region region) => region.WorldPositions.Where(filter).ToArray()).Where((WorldPosition[] tiles) => tiles.Length > 0).Select((WorldPosition[] tiles) => tiles[random.Next(tiles.Length)]).ToArray();
	}

	/// <summary>
	/// Gets the rivers of the world file's &lt;River Tiles&gt;, each with its tiles from its source.
	/// </summary>
	public WorldRiver[] Rivers { get; private set; }

	public WorldAtlas Atlas { get; private set; }
}
