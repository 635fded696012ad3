/// <summary>
/// Notification that a dismantling of a creeping node suffered.
/// </summary>
public class GuiNotificationDismantleCreepingNodeSuffered : GuiNotificationDismantleCreepingNodeUpdate
{
	public GuiNotificationDismantleCreepingNodeSuffered()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationDismantleCreepingNodeSuffered;
		base.GuiNotificationPanelType = typeof(NotificationPanelDismantleCreepingNodeSuffered);
	}
}
