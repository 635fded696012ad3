/// <summary>
/// The layer of the labels over the kaiju garrisons of the world map.
/// </summary>
public class KaijuGarrisonLabelLayerPanel : GuiPanel
{
}
