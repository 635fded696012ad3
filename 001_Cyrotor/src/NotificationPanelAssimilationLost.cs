/// <summary>
/// Popup of a minor faction's assimilation lost.
/// </summary>
public class NotificationPanelAssimilationLost : NotificationPanelDescription
{
}
