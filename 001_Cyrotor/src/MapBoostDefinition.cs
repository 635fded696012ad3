/// <summary>
/// The kind of a map boost: what it gives the army that takes it.
/// </summary>
public class MapBoostDefinition : ConstructibleElement
{
}
