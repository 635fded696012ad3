/// <summary>
/// Notification that a dismantling of a creeping node succeeded.
/// </summary>
public class GuiNotificationDismantleCreepingNodeSucceed : GuiNotificationDismantleCreepingNodeUpdate
{
	public GuiNotificationDismantleCreepingNodeSucceed()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationDismantleCreepingNodeSucceed;
		base.GuiNotificationPanelType = typeof(NotificationPanelDismantleCreepingNodeSucceed);
	}
}
