/// <summary>
/// Notification that a dismantling of a creeping node started.
/// </summary>
public class GuiNotificationDismantleCreepingNodeStarted : GuiNotificationDismantleCreepingNodeUpdate
{
	public GuiNotificationDismantleCreepingNodeStarted()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationDismantleCreepingNodeStarted;
		base.GuiNotificationPanelType = typeof(NotificationPanelDismantleCreepingNodeStarted);
	}
}
