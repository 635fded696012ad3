/// <summary>
/// The layer of the labels over the cities, as the screens that show it see it: a panel. It
/// stands here only while the first commit's CityLabelLayerPanel.cs is left out of the build (it
/// waits for the city screen and the battle screen); this file goes when that one builds.
/// </summary>
public class CityLabelLayerPanel : GuiPanel
{
}
