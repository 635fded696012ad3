/// <summary>
/// Popup of the bailiff's report.
/// </summary>
public class NotificationPanelBailiffReport : NotificationPanelDescription
{
}
