using System.Collections.Generic;

/// <summary>
/// A city's roads, by index in the cadaster; null once the city leaves the road network.
/// </summary>
public class CadastralMap
{
	public List<ushort> Roads { get; set; }
}
