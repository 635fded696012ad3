/// <summary>
/// The definition of a diplomatic ability.
/// </summary>
public class DiplomaticAbilityDefinition
{
}
