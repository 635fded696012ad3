using Cyrotor.Unity.Framework;

/// <summary>
/// Notification of the season that begins; its panel tells of the season.
/// </summary>
public class GuiNotificationSeasonChange : GuiNotification
{
	public GuiNotificationSeasonChange()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationSeasonChange;
		base.Priority = GuiNotificationPriority.LOW;
		base.GuiNotificationPanelType = typeof(NotificationPanelDustEclipseEnded);
	}

	public Season Season { get; private set; }

	/// <summary>
	/// The GUI element of the notification is the event's, for the season's type.
	/// </summary>
	public string GetGuiElementName()
	{
		return base.RaisedEvent.EventName + this.Season.SeasonDefinition.SeasonType;
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventSeasonChange eventSeasonChange = raisedEvent as EventSeasonChange;
		if (eventSeasonChange == null || eventSeasonChange.Season == null)
		{
			return false;
		}
		this.Season = eventSeasonChange.Season;
		return base.LoadEvent(raisedEvent);
	}
}
