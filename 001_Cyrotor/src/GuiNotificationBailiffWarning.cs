/// <summary>
/// Configures the bailiff warning notification with high priority, an auto-popup from the player's
/// settings and its own panel type; loading is left to the base class.
/// </summary>
public class GuiNotificationBailiffWarning : GuiNotification
{
	public GuiNotificationBailiffWarning()
	{
		base.Priority = GuiNotification.GuiNotificationPriority.HIGH;
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationBailiffWarning;
		base.GuiNotificationPanelType = typeof(NotificationPanelBailiffWarning);
	}
}
