/// <summary>
/// The six directions of a hexagonal tile, clockwise from east; Count is their number.
/// </summary>
public enum WorldOrientation
{
	Undefined = -1,
	East,
	SouthEast,
	SouthWest,
	West,
	NorthWest,
	NorthEast,
	Count,
}
