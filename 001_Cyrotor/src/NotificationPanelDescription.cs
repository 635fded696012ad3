using System.Collections;

/// <summary>
/// A popup that shows the notification's header and its description, as the notification
/// formatted them when it loaded its event. The popups that the notifications name, and whose
/// content is no more than that, are these.
/// </summary>
public class NotificationPanelDescription : NotificationPanelBase
{
	public AgePrimitiveLabel Description;

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (this.guiNotification != null && this.notificationItem != null)
		{
			this.SetHeader();
			this.Description.Text = this.guiNotification.Description;
		}
	}
}
