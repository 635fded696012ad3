/// <summary>
/// The modal panel where the player names a city, shown with that city.
/// </summary>
public class CityNameModalPanel : GuiPanel
{
}
