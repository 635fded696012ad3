/*
 * Announces that a black spot was used. LoadEvent accepts only that event type. FormatDescription
 * replaces $EmpireName in the localized text with the victim empire's name colorized relative to
 * the event's empire. It falls back to an empty string when the stored event is of another type.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class GuiNotificationBlackSpotUsed : GuiNotification
{
	public GuiNotificationBlackSpotUsed()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationBlackSpotUsed;
		base.GuiNotificationPanelType = typeof(NotificationPanelBlackSpotUsed);
		base.Priority = GuiNotificationPriority.LOW;
	}

	public override string FormatDescription(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
	{
		EventBlackSpotUsed eventBlackSpotUsed = base.RaisedEvent as EventBlackSpotUsed;
		if (eventBlackSpotUsed != null)
		{
            Empire empire = eventBlackSpotUsed.Empire as Empire;
            // The victim is wrapped for display, and the acting empire decides how its name is
            // colorized.
            GuiEmpire guiEmpire = new GuiEmpire(eventBlackSpotUsed.BlackSpotVictim as Empire);
			return AgeLocalizer.Instance.LocalizeString(baseFormat).Replace("$EmpireName", guiEmpire.GetColorizedLocalizedName(empire, false));
		}
		return string.Empty;
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventBlackSpotUsed eventBlackSpotUsed;
		return raisedEvent is EventBlackSpotUsed && (eventBlackSpotUsed = (raisedEvent as EventBlackSpotUsed)) != null && base.LoadEvent(raisedEvent);
	}
}
