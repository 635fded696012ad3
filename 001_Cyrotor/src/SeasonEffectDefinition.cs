/// <summary>
/// The definition of a season effect, read from the database.
/// </summary>
public class SeasonEffectDefinition : ConstructibleElement
{
}
