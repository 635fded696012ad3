/// <summary>
/// Shows an alert event as a high-priority notification that always auto-pops up. Only alert events
/// with a non-empty message load, and only if the base load also accepts them.
/// </summary>
public class GuiNotificationAlert : GuiNotification
{
    public GuiNotificationAlert()
    {
        base.GuiNotificationPanelType = typeof(NotificationPanelAlert);
        this.autoshow = true;
        base.Priority = GuiNotificationPriority.HIGH;
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event e)
    {
        EventAlert alertEvent;
        return (e is EventAlert && (alertEvent = e as EventAlert) != null && !string.IsNullOrEmpty(alertEvent.Message)) && base.LoadEvent(e);
    }
}
