/// <summary>
/// A village of a minor faction, a target the AI may check an army's target against.
/// </summary>
public class Village : IWorldPositionable
{
	public WorldPosition WorldPosition { get; set; }
}
