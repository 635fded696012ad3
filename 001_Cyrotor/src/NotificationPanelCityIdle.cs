/// <summary>
/// Popup of idle cities.
/// </summary>
public class NotificationPanelCityIdle : NotificationPanelDescription
{
}
