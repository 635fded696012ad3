/// <summary>
/// Popup of a pillage.
/// </summary>
public class NotificationPanelPillageUpdate : NotificationPanelDescription
{
}
