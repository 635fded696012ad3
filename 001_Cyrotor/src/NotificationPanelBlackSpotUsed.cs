/// <summary>
/// Popup of a black spot used on an empire.
/// </summary>
public class NotificationPanelBlackSpotUsed : NotificationPanelDescription
{
}
