/// <summary>
/// Who may see an entity.
/// </summary>
public class VisibilityController
{
	/// <summary>
	/// How far an entity's visibility reaches: anyone, those who see its tile, or always.
	/// </summary>
	public enum VisibilityAccessibility
	{
		Limited,
		Public,
		Permanent,
	}
}
