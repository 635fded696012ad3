/// <summary>
/// An ability that a diplomatic relation gives both its empires.
/// </summary>
public class DiplomaticAbility
{
}
