/// <summary>
/// The AI's intelligence; named only in the intelligence helper's contract.
/// </summary>
public class Intelligence
{
	/// <summary>
	/// The best units to recruit for an army pattern.
	/// </summary>
	public class BestRecruitementCombination
	{
	}
}
