using Cyrotor.Unity.Framework;

/// <summary>
/// Notification of a medal quest completed; its panel shows the medal's step and outcome.
/// </summary>
public class GuiNotificationMedalCompleted : GuiNotification
{
	public GuiNotificationMedalCompleted()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationMedalCompleted;
		base.Priority = GuiNotificationPriority.HIGH;
		base.GuiNotificationPanelType = typeof(NotificationPanelMedalCompleted);
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventMedalCompleted eventMedal = raisedEvent as EventMedalCompleted;
		return eventMedal != null && eventMedal.Quest != null && base.LoadEvent(raisedEvent);
	}
}
