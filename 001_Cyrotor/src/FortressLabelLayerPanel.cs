/// <summary>
/// The layer of the labels over the fortresses of the world map.
/// </summary>
public class FortressLabelLayerPanel : GuiPanel
{
}
