/// <summary>
/// Notification for an eliminated empire. No event maps to it by name (the elimination is
/// EventEmpireEliminated), so the notification service makes none yet.
/// </summary>
public class GuiNotificationEmpireDefeat : GuiNotification
{
}
