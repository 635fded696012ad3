/*
 * Turns an assimilation-lost event into a notification naming the minor faction. LoadEvent refuses
 * events without a MinorFaction. FormatDescription reads the faction back from the raised event
 * kept by the base class.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class GuiNotificationAssimilationLost : GuiNotification
{
    public GuiNotificationAssimilationLost()
    {
        base.GuiNotificationPanelType = typeof(NotificationPanelAssimilationLost);
        this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationAssimilationLost;
    }

    public override string FormatDescription(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
    {
        EventAssimilationLost eventAssimilationLost = base.RaisedEvent as EventAssimilationLost;
        if (eventAssimilationLost != null && eventAssimilationLost.MinorFaction != null)
        {
            return string.Format(AgeLocalizer.Instance.LocalizeString(baseFormat), eventAssimilationLost.MinorFaction.LocalizedName);
        }

        // This fallback is used when the stored event is missing, of another type, or has no
        // faction; the text is not localized.
        return "Invalid faction for assimilation lost";
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
    {
        EventAssimilationLost eventAssimilationLost;
        if (notification is EventAssimilationLost)
        {
            eventAssimilationLost = (notification as EventAssimilationLost);
            // A matching event with no minor faction is refused before the base load, so a loaded
            // notification always has a faction to name.
            if (eventAssimilationLost != null && eventAssimilationLost.MinorFaction == null)
            {
                return false;
            }
            return base.LoadEvent(notification);
        }
        return false;
    }
}
