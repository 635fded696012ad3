/// <summary>
/// Notification that a pillage of a point of interest started.
/// </summary>
public class GuiNotificationPillageStarted : GuiNotification
{
	public GuiNotificationPillageStarted()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationPillageStarted;
		base.Priority = GuiNotification.GuiNotificationPriority.HIGH;
		base.GuiNotificationPanelType = typeof(NotificationPanelPillageStarted);
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		return raisedEvent is EventPillageStarted && base.LoadEvent(raisedEvent);
	}
}
