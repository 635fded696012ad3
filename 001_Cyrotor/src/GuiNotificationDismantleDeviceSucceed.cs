/// <summary>
/// Notification that a dismantling of a device succeeded.
/// </summary>
public class GuiNotificationDismantleDeviceSucceed : GuiNotificationDismantleDeviceUpdate
{
	public GuiNotificationDismantleDeviceSucceed()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationDismantleDeviceSucceed;
		base.GuiNotificationPanelType = typeof(NotificationPanelDismantleDeviceSucceed);
	}
}
