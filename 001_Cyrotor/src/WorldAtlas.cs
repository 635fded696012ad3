using System.Collections.Generic;
using Cyrotor.Utilities.Maps;

/// <summary>
/// The layers of the world map, by name.
/// </summary>
public class WorldAtlas
{
	private readonly Dictionary<string, Map> maps = new Dictionary<string, Map>();

	public Map GetMap(string name)
	{
		Map map;
		this.maps.TryGetValue(name, out map);
		return map;
	}

	public void RegisterMap(Map map)
	{
		this.maps[map.Name] = map;
	}

	/// <summary>
	/// The names of the atlas's layers.
	/// </summary>
	public static class Maps
	{
		public static readonly string Armies = "Armies";

		public static readonly string Regions = "Regions";

		public static readonly string Terrain = "Terrain";

		public static readonly string PointOfInterest = "PointOfInterest";
	}

	/// <summary>
	/// The names of the atlas's tables, which name the values of a layer.
	/// </summary>
	public static class Tables
	{
		public static readonly string Terrains = "Terrains";
	}
}
