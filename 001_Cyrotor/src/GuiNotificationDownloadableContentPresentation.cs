/// <summary>
/// Notification presenting a downloadable content pack.
/// </summary>
public class GuiNotificationDownloadableContentPresentation : GuiNotification
{
	public GuiNotificationDownloadableContentPresentation()
	{
		// The auto-popup option is read once, when the notification is made; later changes to the
		// option do not reach this notification.
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationDownloadableContentPresentation;
		base.Priority = GuiNotification.GuiNotificationPriority.LOW;
		base.GuiNotificationPanelType = typeof(NotificationPanelDownloadableContentPresentation);
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		// Any other event type is refused before the base loads it, and the notification service
		// then releases this notification.
		return raisedEvent is EventDownloadableContentPresentation && base.LoadEvent(raisedEvent);
	}
}
