/// <summary>
/// The layer of the labels over the villages of the world map.
/// </summary>
public class VillageLabelLayerPanel : GuiPanel
{
}
