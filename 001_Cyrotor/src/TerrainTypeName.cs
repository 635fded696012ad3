/// <summary>
/// The name of a terrain type: the terrains' table of the world's atlas names the values that
/// its terrain layer holds.
/// </summary>
public struct TerrainTypeName
{
}
