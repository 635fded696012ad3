/// <summary>
/// Popup of a removed black spot.
/// </summary>
public class NotificationPanelBlackSpotRemoved : NotificationPanelDescription
{
}
