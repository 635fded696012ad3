/// <summary>
/// Popup of the Altar of Auriga.
/// </summary>
public class NotificationPanelAltarOfAuriga : NotificationPanelDescription
{
}
