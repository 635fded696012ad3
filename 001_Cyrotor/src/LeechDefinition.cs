/// <summary>
/// The definition of a leech: what it takes from the leeched entity.
/// </summary>
public class LeechDefinition
{
}
