/// <summary>
/// The layer of the labels over the points of interest of the world map.
/// </summary>
public class PointOfInterestLayerPanel : GuiPanel
{
}
