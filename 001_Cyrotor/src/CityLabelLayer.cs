/// <summary>
/// The layer of the labels over the cities.
/// </summary>
public class CityLabelLayer : Layer
{
}
