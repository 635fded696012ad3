/// <summary>
/// Popup of unused boosters.
/// </summary>
public class NotificationPanelBoosterUnused : NotificationPanelDescription
{
}
