using Cyrotor.Unity.Framework;

/// <summary>
/// Notification of a minor faction that the empire discovered; its panel names the faction.
/// </summary>
public class GuiNotificationMinorFactionDiscovery : GuiNotification
{
	public GuiNotificationMinorFactionDiscovery()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationMinorFactionDiscovery;
		base.Priority = GuiNotificationPriority.LOW;
		base.GuiNotificationPanelType = typeof(NotificationPanelMinorFactionDiscovery);
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventMinorFactionDiscovery eventMinorFactionDiscovery = raisedEvent as EventMinorFactionDiscovery;
		return eventMinorFactionDiscovery != null && eventMinorFactionDiscovery.MinorFaction != null && base.LoadEvent(raisedEvent);
	}
}
