/// <summary>
/// Notification that a dismantling of a device suffered.
/// </summary>
public class GuiNotificationDismantleDeviceSuffered : GuiNotificationDismantleDeviceUpdate
{
	public GuiNotificationDismantleDeviceSuffered()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationDismantleDeviceSuffered;
		base.GuiNotificationPanelType = typeof(NotificationPanelDismantleDeviceSuffered);
	}
}
