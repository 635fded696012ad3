/// <summary>
/// The definition of the army patterns that the AI recruits by; named only in the intelligence helper's contract.
/// </summary>
public class AIArmyPatternDefinition
{
}
