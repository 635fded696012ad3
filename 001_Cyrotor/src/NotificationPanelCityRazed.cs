/// <summary>
/// Popup of a razed city.
/// </summary>
public class NotificationPanelCityRazed : NotificationPanelDescription
{
}
