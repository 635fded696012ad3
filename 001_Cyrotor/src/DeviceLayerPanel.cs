/// <summary>
/// The layer of the labels over the devices of the world map.
/// </summary>
public class DeviceLayerPanel : GuiPanel
{
}
