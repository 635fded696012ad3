/// <summary>
/// The AI's view of an army of a navy.
/// </summary>
public class BaseNavyArmy
{
	/// <summary>
	/// What the army does for its navy.
	/// </summary>
	public enum ArmyRole
	{
	}

	/// <summary>
	/// How large the army is.
	/// </summary>
	public enum ArmyState
	{
	}
}
