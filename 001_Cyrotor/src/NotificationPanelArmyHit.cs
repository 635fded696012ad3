/// <summary>
/// Popup of hit armies.
/// </summary>
public class NotificationPanelArmyHit : NotificationPanelDescription
{
}
