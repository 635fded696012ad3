/// <summary>
/// The banner of the spells that an empire invokes in a battle, in place of its pillars' banner.
/// </summary>
public class SpellsBannerPanel : GuiPanel
{
}
