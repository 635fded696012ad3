/// <summary>
/// Popup of a captured city.
/// </summary>
public class NotificationPanelCityCaptured : NotificationPanelDescription
{
}
