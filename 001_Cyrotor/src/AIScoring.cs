/// <summary>
/// A resource amount that the AI scores; named only in the entity info helper's contract.
/// </summary>
public class AIScoring
{
}
