using Cyrotor.Unity.Framework;

/// <summary>
/// Notification of a medal quest failed; its panel shows the medal's step and outcome.
/// </summary>
public class GuiNotificationMedalFailed : GuiNotification
{
	public GuiNotificationMedalFailed()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationMedalFailed;
		base.Priority = GuiNotificationPriority.HIGH;
		base.GuiNotificationPanelType = typeof(NotificationPanelMedalFailed);
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventMedalFailed eventMedal = raisedEvent as EventMedalFailed;
		return eventMedal != null && eventMedal.Quest != null && base.LoadEvent(raisedEvent);
	}
}
