/// <summary>
/// The layer of the labels over the constructions that a city places on the world map; the city
/// screen gives it the city it shows, or none.
/// </summary>
public class GeoConstructibleLabelLayerPanel : GuiPanel
{
	public City City { get; private set; }

	public void SetContent(City city)
	{
		this.City = city;
	}
}
