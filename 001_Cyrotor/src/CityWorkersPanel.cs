/// <summary>
/// The workers of a city's populations. The city screen hides it with its other panels; nothing
/// in the fragment shows it.
/// </summary>
public class CityWorkersPanel : GuiPanel
{
}
