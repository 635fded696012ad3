/// <summary>
/// Popup of ended boosters.
/// </summary>
public class NotificationPanelBoosterEnded : NotificationPanelDescription
{
}
