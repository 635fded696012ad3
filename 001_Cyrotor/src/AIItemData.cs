/// <summary>
/// What the AI knows of an item; named only in the item data repository's contract.
/// </summary>
public class AIItemData
{
}
