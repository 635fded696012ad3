/// <summary>
/// A change to the abilities of a diplomatic relation.
/// </summary>
public class DiplomaticAbilityChange
{
}
