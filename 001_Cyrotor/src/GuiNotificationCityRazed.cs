/*
 * Announces a razed city. LoadEvent accepts a razed-city event only when it names a destroyer,
 * checked after the base load. FormatDescription picks the localization key by destroyer kind and
 * fills it with the region and destroyer names.
 */
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class GuiNotificationCityRazed : GuiNotification
{
    public GuiNotificationCityRazed()
    {
        this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationCityRazed;
        base.Priority = GuiNotificationPriority.HIGH;
        base.GuiNotificationPanelType = typeof(NotificationPanelCityRazed);
    }

    public override string FormatDescription(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
    {
        EventCityRazed eventCityRazed = base.RaisedEvent as EventCityRazed;
        if (eventCityRazed != null && eventCityRazed.Region != null && eventCityRazed.Destroyer != null)
        {
            if (eventCityRazed.Destroyer is MinorEmpire)
            {
                // The key is the base format plus a suffix. For example, base key K becomes
                // KMinorFaction for a minor empire and KMajorEmpire otherwise; both keys take the
                // region name and then the destroyer name.
                return string.Format(AgeLocalizer.Instance.LocalizeString(baseFormat + "MinorFaction"), eventCityRazed.Region.LocalizedName, eventCityRazed.Destroyer.LocalizedName);
            }
            return string.Format(AgeLocalizer.Instance.LocalizeString(baseFormat + "MajorEmpire"), eventCityRazed.Region.LocalizedName, eventCityRazed.Destroyer.LocalizedName);
        }
        // An empty string is returned when the stored event is of another type or lacks a region
        // or destroyer.
        return string.Empty;
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
    {
        EventCityRazed eventCityRazed;
        if (raisedEvent is EventCityRazed && base.LoadEvent(raisedEvent))
        {
            eventCityRazed = (raisedEvent as EventCityRazed);
            if (eventCityRazed.Destroyer != null)
            {
                return true;
            }
        }
        return false;
    }
}
