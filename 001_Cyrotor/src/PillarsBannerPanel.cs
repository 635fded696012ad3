/// <summary>
/// The banner of the pillars that an empire invokes on the world map.
/// </summary>
public class PillarsBannerPanel : GuiPanel
{
}
