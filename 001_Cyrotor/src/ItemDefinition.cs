/// <summary>
/// The definition of an item; named only in the entity info helper's contract.
/// </summary>
public class ItemDefinition
{
}
