/// <summary>
/// A construction that generates boosters; named only in the constructible element helper's contract.
/// </summary>
public class BoosterGeneratorDefinition
{
}
