using System.Collections;

/// <summary>
/// Popup of an alert: its description is the alert's message.
/// </summary>
public class NotificationPanelAlert : NotificationPanelDescription
{
	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		EventAlert eventAlert = (this.guiNotification == null) ? null : (this.guiNotification.RaisedEvent as EventAlert);
		if (eventAlert != null)
		{
			this.Description.Text = eventAlert.Message;
		}
	}
}
