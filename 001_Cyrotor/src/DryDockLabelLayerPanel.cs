/// <summary>
/// The layer of the labels over the dry docks of the world map, the constructions of a city that
/// stand on the coast.
/// </summary>
public class DryDockLabelLayerPanel : GeoConstructibleLabelLayerPanel
{
}
