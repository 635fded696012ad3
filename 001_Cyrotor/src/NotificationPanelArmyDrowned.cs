/// <summary>
/// Popup of drowned armies.
/// </summary>
public class NotificationPanelArmyDrowned : NotificationPanelDescription
{
}
