/// <summary>
/// The faction of a kaiju empire.
/// </summary>
public class KaijuFaction : Faction
{
}
