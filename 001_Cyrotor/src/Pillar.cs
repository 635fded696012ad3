/// <summary>
/// A pillar that an empire places on the map.
/// </summary>
public class Pillar
{
	public PillarDefinition PillarDefinition { get; set; }

	/// <summary>
	/// Gets or sets the turns the pillar stands for yet.
	/// </summary>
	public float RemainingTime { get; set; }
}
