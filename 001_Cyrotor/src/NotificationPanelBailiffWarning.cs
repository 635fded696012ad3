/// <summary>
/// Popup of the bailiff's warning.
/// </summary>
public class NotificationPanelBailiffWarning : NotificationPanelDescription
{
}
