/// <summary>
/// Notification that a dismantling of a device started.
/// </summary>
public class GuiNotificationDismantleDeviceStarted : GuiNotificationDismantleDeviceUpdate
{
	public GuiNotificationDismantleDeviceStarted()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationDismantleDeviceStarted;
		base.GuiNotificationPanelType = typeof(NotificationPanelDismantleDeviceStarted);
	}
}
