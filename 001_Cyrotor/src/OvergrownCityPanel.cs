using Cyrotor;

/// <summary>
/// The panel of an overgrown city, which can be razed through its construction queue.
/// </summary>
public class OvergrownCityPanel : GuiPanel
{
	/// <summary>
	/// The constructible that razes an overgrown city: the one the infected cities' lines queue.
	/// </summary>
	public static readonly StaticString CityConstructibleActionInfectedRaze = InfectedCityLine.CityConstructibleActionInfectedRaze;
}
