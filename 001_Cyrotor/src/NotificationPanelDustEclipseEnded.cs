/*
 * Fills a season-change notification panel: the title, description, small icon and large image all
 * come from the GUI element the notification names. The description's $WinterDifficulty token is
 * replaced with a localized difficulty title chosen through the game registry. A sentence naming
 * one empire in its colour is appended when a given downloadable content is shared, the season is
 * winter and a winter-immunity winner index is set. OnLoadGame runs first to fetch the season
 * service from the game's services, and the auto-popup toggle uses the shared season-change
 * setting.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using System;
using System.Collections;
using UnityEngine;

public class NotificationPanelDustEclipseEnded : NotificationPanelBase
{
	public AgeTransform DescriptionGroup;

	public AgeControlScrollView DescriptionSW;

	public AgePrimitiveLabel Description;

	private ISeasonService seasonService;

	/// <summary>
	/// Set on each show from the notification and used to reach the planning department that holds
	/// the winter-immunity winner index.
	/// </summary>
	public Empire PlayerEmpire
	{
		get;
		set;
	}

	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationSeasonChange;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationSeasonChange = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		IGuiService guiService = Services.GetService<IGuiService>();
		Diagnostics.Assert(guiService != null);
		this.seasonService = base.Game.Services.GetService<ISeasonService>();
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		// Fetched before the null checks, so it is looked up even when no notification is shown;
		// the content check further down needs it.
		IDownloadableContentService service = Services.GetService<IDownloadableContentService>();
		Diagnostics.Assert(service != null);
		if (this.guiNotification != null && this.notificationItem != null)
		{
			GuiNotificationSeasonChange guiNotificationSeasonChange = this.guiNotification as GuiNotificationSeasonChange;
			if (guiNotificationSeasonChange != null)
			{
				this.PlayerEmpire = guiNotificationSeasonChange.PlayerEmpire;
				DepartmentOfPlanificationAndDevelopment agency = this.PlayerEmpire.GetAgency<DepartmentOfPlanificationAndDevelopment>();
				GuiElement guiElement;
				if (this.GuiService.GuiPanelHelper.TryGetGuiElement(guiNotificationSeasonChange.GetGuiElementName(), out guiElement))
				{
					this.Title.Text = guiElement.Title;
					this.Description.Text = AgeLocalizer.Instance.LocalizeString(guiElement.Description);
					// With advanced seasons on, the token takes the title for the stored
					// difficulty, so a difficulty value D gives the key
					// %GameOptionSeasonDifficultyDTitle; otherwise the fixed vanilla title is
					// used.
					if (Cyrotor.Unity.Framework.Application.Registry.GetValue<bool>(SeasonManager.Registers.AdvancedSeasons, false))
					{
						this.Description.Text = this.Description.Text.Replace("$WinterDifficulty", AgeLocalizer.Instance.LocalizeString("%GameOptionSeasonDifficulty" + Cyrotor.Unity.Framework.Application.Registry.GetValue(SeasonManager.Registers.SeasonDifficulty) + "Title"));
					}
					else
					{
						this.Description.Text = this.Description.Text.Replace("$WinterDifficulty", AgeLocalizer.Instance.LocalizeString("%GameOptionSeasonDifficultyVanillaTitle"));
					}
					// The winner index must be 0 or more because it indexes the game's empire list
					// directly.
					if (service.IsShared(DownloadableContent13.ReadOnlyName) && guiNotificationSeasonChange.Season.SeasonDefinition.SeasonType == Season.ReadOnlyWinter && agency.LocalWinterImmunityWinnerIndex >= 0)
					{
						Empire empire = ((global::Game)base.Game).Empires[agency.LocalWinterImmunityWinnerIndex];
						string localizedName = empire.LocalizedName;
						string text;
						AgeUtils.ColorToHexaKey(empire.Color, out text);
						AgePrimitiveLabel agePrimitiveLabel = this.Description;
						// The empire's name goes after the colour key built from its colour and is
						// closed with #REVERT#; the whole sentence is appended after a space.
						agePrimitiveLabel.Text = agePrimitiveLabel.Text + " " + AgeLocalizer.Instance.LocalizeString("%NotificationSeasonChangeWinterImmunePlayer").Replace("$EmpireName", text + localizedName + "#REVERT#");
					}
					// The label is sized after all text changes are made and is given the scroll
					// view's viewport height.
					this.Description.AgeTransform.Height = this.DescriptionSW.Viewport.Height;
					Texture2D image;
					if (this.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image))
					{
						this.Icon.Image = image;
					}
					// The image variable is reused, and a failed large-icon lookup leaves
					// ImmersiveImage as it was.
					if (this.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Large, out image))
					{
						this.ImmersiveImage.Image = image;
					}
				}
			}
		}
		yield break;
	}
}
