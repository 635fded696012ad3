using System;

/// <summary>
/// What a region of the map is.
/// </summary>
[Flags]
public enum RegionFlags : uint
{
	None = 0,
	Continent = 1,
	Oceanic = 2,
	WastesEW = 4,
	WastesNS = 8,
}
