/*
 * Wraps altar-of-Auriga events as a low-priority notification whose auto-popup follows the
 * player's setting. LoadEvent accepts only that event type and then defers to the base load. The
 * base load can still refuse the event while the tutorial blocks this notification type.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class GuiNotificationAltarOfAuriga : GuiNotification
{
    public GuiNotificationAltarOfAuriga()
    {
        this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationAltarOfAuriga;
        base.GuiNotificationPanelType = typeof(NotificationPanelAltarOfAuriga);
        base.Priority = GuiNotificationPriority.LOW;
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
    {
        EventAltarOfAuriga eventAltarOfAuriga = notification as EventAltarOfAuriga;
        bool result;

        if (eventAltarOfAuriga != null && base.LoadEvent(notification))
        {
            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }
}
