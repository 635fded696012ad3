/// <summary>
/// Notification that the empire plan is due in a few turns.
/// </summary>
public class GuiNotificationEmpirePlanImminent : GuiNotification
{
	public GuiNotificationEmpirePlanImminent()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationEmpirePlanImminent;
		base.Priority = GuiNotification.GuiNotificationPriority.LOW;
		base.GuiNotificationPanelType = typeof(NotificationPanelEmpirePlanImminent);
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		return raisedEvent is EventEmpirePlanImminent && base.LoadEvent(raisedEvent);
	}
}
