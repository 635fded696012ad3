/// <summary>
/// What the visibility service keeps of an entity's sight: the tile and range it last saw from.
/// </summary>
public class LineOfSightData
{
	public WorldPosition WorldPosition { get; set; }

	public int VisionRange { get; set; }
}
