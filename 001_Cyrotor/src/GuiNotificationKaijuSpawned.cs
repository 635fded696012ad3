using Cyrotor.Unity.Framework;

/// <summary>
/// Notification of a kaiju that spawned; its panel shows the kaiju's properties.
/// </summary>
public class GuiNotificationKaijuSpawned : GuiNotification
{
	public GuiNotificationKaijuSpawned()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationKaijuSpawned;
		base.Priority = GuiNotificationPriority.HIGH;
		base.GuiNotificationPanelType = typeof(NotificationPanelKaijuSpawned);
	}

	public Kaiju Kaiju { get; private set; }

	/// <summary>
	/// The GUI element of the notification is the event's.
	/// </summary>
	public string GetGuiElementName()
	{
		return base.RaisedEvent.EventName;
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventKaijuSpawned eventKaijuSpawned = raisedEvent as EventKaijuSpawned;
		if (eventKaijuSpawned == null || eventKaijuSpawned.Kaiju == null)
		{
			return false;
		}
		this.Kaiju = eventKaijuSpawned.Kaiju;
		return base.LoadEvent(raisedEvent);
	}

	public override void ReleaseEvent()
	{
		base.ReleaseEvent();
		this.Kaiju = null;
	}
}
