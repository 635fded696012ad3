using System.Collections;
using System.Reflection;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// Base of the notifications' popups. It is shown with the notification and the GUI element of
/// its event; its header holds the notification's title and the element's icons, and its toggle
/// switches the auto-popup option of the notification's type (AutoPopup + the type's name
/// without "Gui", and without "Global" for a global one, whose option is the one of its plain
/// notification; the toggle is hidden when there is no such option). A popup may read and write
/// another option: its own DefineAutoPopupStatus and OnSwitchAutoPopupCB do.
/// </summary>
public class NotificationPanelBase : GuiPanel
{
	public AgePrimitiveLabel Title;

	public AgePrimitiveImage Icon;

	public AgePrimitiveImage ImmersiveImage;

	[SerializeField]
	protected AgeControlToggle autoPopupToggle;

	protected GuiNotification guiNotification;

	/// <summary>
	/// The GUI element of the notification's event, as it stands in the notification list.
	/// </summary>
	protected GuiElement notificationItem;

	protected IGuiNotificationSettingsService guiNotificationSettingsService;

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.guiNotificationSettingsService = Services.GetService<IGuiNotificationSettingsService>();
		this.autoPopupToggle.OnSwitchObject = base.gameObject;
		this.autoPopupToggle.OnSwitchMethod = "OnSwitchAutoPopupCB";
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.guiNotification = ((parameters.Length > 0) ? (parameters[0] as GuiNotification) : null);
		this.notificationItem = ((parameters.Length > 1) ? (parameters[1] as GuiElement) : null);
		if (this.guiNotification != null)
		{
			this.guiNotification.Unread = false;
			this.DefineAutoPopupStatus();
		}
	}

	protected virtual void DefineAutoPopupStatus()
	{
		PropertyInfo option = this.AutoPopupOption;
		this.autoPopupToggle.AgeTransform.Visible = (option != null);
		if (option != null)
		{
			this.autoPopupToggle.State = (bool)option.GetValue(this.guiNotificationSettingsService);
		}
	}

	protected virtual void OnSwitchAutoPopupCB(GameObject obj)
	{
		PropertyInfo option = this.AutoPopupOption;
		if (option != null)
		{
			option.SetValue(this.guiNotificationSettingsService, this.autoPopupToggle.State);
		}
		this.DefineAutoPopupStatus();
	}

	protected void SetHeader()
	{
		this.Title.Text = this.AdaptColorsToTitleBackground(this.guiNotification.Title);
		Texture2D image;
		if (this.notificationItem != null && this.GuiService.GuiPanelHelper.TryGetTextureFromIcon(this.notificationItem, GuiPanel.IconSize.Small, out image))
		{
			this.Icon.Image = image;
		}
		if (this.notificationItem != null && this.GuiService.GuiPanelHelper.TryGetTextureFromIcon(this.notificationItem, GuiPanel.IconSize.Large, out image))
		{
			this.ImmersiveImage.Image = image;
		}
	}

	protected string AdaptColorsToTitleBackground(string title)
	{
		return this.guiNotification.AdaptColorsToTitleBackground(title);
	}

	private PropertyInfo AutoPopupOption
	{
		get
		{
			return (this.guiNotification == null) ? null : typeof(IGuiNotificationSettingsService).GetProperty("AutoPopup" + this.guiNotification.GetType().Name.Replace("GuiGlobal", "Gui").Substring("Gui".Length));
		}
	}
}
