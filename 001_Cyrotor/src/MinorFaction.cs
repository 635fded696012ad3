/// <summary>
/// The faction of a minor empire, which a major empire may assimilate.
/// </summary>
public class MinorFaction : Faction
{
}
