using System.Collections;

/// <summary>
/// Popup of another empire's diplomatic interaction: its description is the interaction's own
/// text, formatted by the notification.
/// </summary>
public class NotificationPanelDiplomaticInteraction : NotificationPanelDescription
{
	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		GuiNotificationDiplomaticInteraction guiNotificationDiplomaticInteraction = this.guiNotification as GuiNotificationDiplomaticInteraction;
		if (guiNotificationDiplomaticInteraction != null)
		{
			this.Description.Text = guiNotificationDiplomaticInteraction.FormatDescription(guiNotificationDiplomaticInteraction.GetSpecificLocalizationKey(), base.GuiService);
		}
	}
}
