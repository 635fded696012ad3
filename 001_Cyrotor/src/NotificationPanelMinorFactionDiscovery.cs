/*
 * Shows the discovery of a minor faction. OnShow hides the panel at once if the notification, its
 * item, the typed notification, the raised event or the event's faction is missing. Otherwise it
 * sets the header, formats the title with the faction's localized name, shows the faction's
 * description, and sets up the faction slot for the active player's empire. The event is kept in a
 * field so the location callback can center the view on the discovery position. OnHide cleans up
 * the slot.
 */
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using System.Collections;

public class NotificationPanelMinorFactionDiscovery : NotificationPanelBase
{
	#region Prefab variables
	public AgeTransform			DescriptionGroup;
	public AgeControlScrollView	DescriptionSW;
	public AgePrimitiveLabel    Description;

	public MinorFactionSlot		MinorFactionSlot;
	public AgeControlButton		ShowLocationButton;
	#endregion

	#region Local variables
	/// <summary>
	/// Set during OnShow and read by OnShowLocationCB; it keeps the last event until the next
	/// showing replaces it.
	/// </summary>
	protected EventMinorFactionDiscovery eventMinorFactionDiscovery;
	#endregion

	#region Utility methods
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationMinorFactionDiscovery;
	}
	#endregion

	#region Event handlers
	protected override void OnSwitchAutoPopupCB(UnityEngine.GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationMinorFactionDiscovery = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
	#endregion

	#region Overrides
	protected override IEnumerator OnHide(bool instant)
	{
        // The slot is cleaned before the base hide runs, so the next faction shown starts from an
        // empty slot.
        this.MinorFactionSlot.Cleanup();
		yield return base.OnHide(instant);
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);

		if (this.guiNotification == null || this.notificationItem == null)
		{
			this.Hide(true);
			yield break;
		}

		GuiNotificationMinorFactionDiscovery gn = this.guiNotification as GuiNotificationMinorFactionDiscovery;
		if (gn == null)
		{
			this.Hide(true);
			yield break;
		}

		this.eventMinorFactionDiscovery = gn.RaisedEvent as EventMinorFactionDiscovery;
		if (this.eventMinorFactionDiscovery == null || this.eventMinorFactionDiscovery.MinorFaction == null)
		{
			this.Hide(true);
			yield break;
		}
		
		this.SetHeader();

		GuiElement guiElement;
		if (GuiService.GuiPanelHelper.TryGetGuiElement(gn.RaisedEvent.EventName, out guiElement))
		{
			// The event's GUI element description serves as a format string, and the faction's
			// localized name is argument 0.
			Title.Text = string.Format(AgeLocalizer.Instance.LocalizeString(guiElement.Description), this.eventMinorFactionDiscovery.MinorFaction.LocalizedName);
		}

		if (GuiService.GuiPanelHelper.TryGetGuiElement(this.eventMinorFactionDiscovery.MinorFaction.Name, out guiElement))
		{
			// A second GUI element, found by the faction's name, supplies the description; the
			// guiElement variable is reused for it.
			Description.Text = guiElement.Description;
			this.Description.AgeTransform.Height = this.DescriptionSW.Viewport.Height;
		}
		
		// Configure Faction slot
		IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		// The slot is set up only when the repository service is found; otherwise it keeps
		// whatever state it had.
		if (playerControllerRepository != null)
		{
			this.MinorFactionSlot.SetupFactionSlot(this.eventMinorFactionDiscovery.MinorFaction, 0, null, playerControllerRepository.ActivePlayerController.Empire as Empire);
		}

		yield break;
	}
	#endregion

	#region Event handlers 
	private void OnShowLocationCB(UnityEngine.GameObject obj)
	{
		// Before the first successful OnShow the event is null, and the click does nothing.
		if (this.eventMinorFactionDiscovery != null)
		{
			IViewService viewService = Services.GetService<IViewService>();
			viewService.SelectAndCenter(this.eventMinorFactionDiscovery.DiscoveryPosition);
			this.Hide(false);
		}
	}
	#endregion
}
