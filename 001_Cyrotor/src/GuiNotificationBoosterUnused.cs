/*
 * Notification for unused boosters; its auto-popup follows the player's setting. LoadEvent accepts
 * only booster-unused events and then defers to the base load, which can still refuse them during
 * the tutorial.
 */
using System.Collections.Generic;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using UnityEngine;

public class GuiNotificationBoosterUnused : GuiNotification
{
	private List<BoosterDefinition> unusedBoosterList = new List<BoosterDefinition>();

	public GuiNotificationBoosterUnused()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationBoosterUnused;
		base.GuiNotificationPanelType = typeof(NotificationPanelBoosterUnused);
	}

	public List<BoosterDefinition> UnusedBoosterList
	{
		get
		{
			return this.unusedBoosterList;
		}
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
	{
		return notification is EventBoosterUnused && base.LoadEvent(notification);
	}
}
