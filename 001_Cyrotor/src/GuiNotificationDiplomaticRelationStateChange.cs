/// <summary>
/// Notification for a change of the diplomatic relation with another empire.
/// </summary>
public class GuiNotificationDiplomaticRelationStateChange : GuiNotification
{
	public GuiNotificationDiplomaticRelationStateChange()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationDiplomaticRelationStateChange;
		// The manager inserts a new notification before the first listed one of lower priority, so
		// this one goes after earlier HIGH ones.
		base.Priority = GuiNotification.GuiNotificationPriority.HIGH;
		base.GuiNotificationPanelType = typeof(NotificationPanelDiplomaticRelationStateChange);
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		// The type check comes first, so base.LoadEvent sees only this event type; on false the
		// manager releases the notification and never lists it.
		return raisedEvent is EventDiplomaticRelationStateChange && base.LoadEvent(raisedEvent);
	}
}
