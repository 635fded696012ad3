/*
 * Announces that a black spot was removed. LoadEvent accepts only that event type.
 * FormatDescription rebuilds the text from the stored event, replacing $EmpireName with the victim
 * empire's name colorized relative to the event's empire. It returns an empty string when the
 * stored event is of any other type.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class GuiNotificationBlackSpotRemoved : GuiNotification
{
	public GuiNotificationBlackSpotRemoved()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationBlackSpotRemoved;
		base.GuiNotificationPanelType = typeof(NotificationPanelBlackSpotRemoved);
		base.Priority = GuiNotificationPriority.LOW;
	}

	public override string FormatDescription(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
	{
		EventBlackSpotRemoved eventBlackSpotRemoved = base.RaisedEvent as EventBlackSpotRemoved;
		if (eventBlackSpotRemoved != null)
		{
            Empire empire = eventBlackSpotRemoved.Empire as Empire;
            // Both empires are cast with as, so a value that is not an Empire reaches the wrapper
            // and the colorizer as null.
            GuiEmpire guiEmpire = new GuiEmpire(eventBlackSpotRemoved.BlackSpotVictim as Empire);
			return AgeLocalizer.Instance.LocalizeString(baseFormat).Replace("$EmpireName", guiEmpire.GetColorizedLocalizedName(empire, false));
		}
		return string.Empty;
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventBlackSpotRemoved eventBlackSpotRemoved;
		return raisedEvent is EventBlackSpotRemoved && (eventBlackSpotRemoved = (raisedEvent as EventBlackSpotRemoved)) != null && base.LoadEvent(raisedEvent);
	}
}
