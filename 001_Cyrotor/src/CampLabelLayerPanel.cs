/// <summary>
/// The layer of the labels over the camps of the world map.
/// </summary>
public class CampLabelLayerPanel : GuiPanel
{
}
