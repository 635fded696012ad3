/// <summary>
/// The layer of the labels over the armies of the world map.
/// </summary>
public class ArmyLabelLayerPanel : GuiPanel
{
}
