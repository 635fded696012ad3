using Cyrotor.Utilities.Maps;

/// <summary>
/// Reads and writes the grid maps of the world atlas at a world position.
/// </summary>
public static class GridMapExtensions
{
	public static T GetValue<T>(this GridMap<T> map, WorldPosition worldPosition)
	{
		return map.GetValue(worldPosition.Row, worldPosition.Column);
	}

	public static void SetValue<T>(this GridMap<T> map, WorldPosition worldPosition, T value)
	{
		map.SetValue(worldPosition.Row, worldPosition.Column, value);
	}
}
