/// <summary>
/// The definition of a pillar.
/// </summary>
public class PillarDefinition
{
}
