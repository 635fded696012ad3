/*
 * Shows a notification when an AI sends attitude feedback to the player. LoadEvent keeps the event
 * and wraps the sending empire as OtherGuiEmpire. FormatDescription puts that empire's colorized
 * name into the text, and GetSpecificLocalizationKey returns the event's own feedback string. Both
 * therefore rely on a prior successful load.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Localization;

public class GuiNotificationAIAttitudeFeedbackReceived : GuiNotificationDiplomaticInteraction
{
    private EventAIAttitudeFeedbackReceived eventAIAttitudeFeedbackReceived;

    public GuiNotificationAIAttitudeFeedbackReceived()
    {
        base.Priority = GuiNotificationPriority.LOW;
        this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationAIAttitudeFeedbackReceived;
        base.GuiNotificationPanelType = typeof(NotificationPanelDiplomaticInteraction);
    }

    public override string FormatDescription(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
    {
        return string.Format(AgeLocalizer.Instance.LocalizeString(baseFormat), base.OtherGuiEmpire.GetColorizedLocalizedName(this.PlayerEmpire, false));
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
    {
        eventAIAttitudeFeedbackReceived = notification as EventAIAttitudeFeedbackReceived;
        // The field is overwritten before the check, so it becomes null when an event of another
        // type arrives; events without a sender are also refused.
        if (eventAIAttitudeFeedbackReceived == null || eventAIAttitudeFeedbackReceived.EmpireWhichSendTheFeedback == null)
        {
            return false;
        }
        base.OtherGuiEmpire = new GuiEmpire(eventAIAttitudeFeedbackReceived.EmpireWhichSendTheFeedback);
        return base.LoadEvent(notification);
    }
    
    public override string GetSpecificLocalizationKey()
    {
        return eventAIAttitudeFeedbackReceived.FeedbackLocalizationString;
    }
}
