/// <summary>
/// The AI's attitude towards the other empires; named only in the communication helper's
/// contract.
/// </summary>
public class AILayer_Attitude : AILayer
{
	/// <summary>
	/// How the AI feels about an empire.
	/// </summary>
	public class Attitude
	{
	}
}
