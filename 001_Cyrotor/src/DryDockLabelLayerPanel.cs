/// <summary>
/// The layer of the labels over the dry docks of the world map.
/// </summary>
public class DryDockLabelLayerPanel : GuiPanel
{
}
