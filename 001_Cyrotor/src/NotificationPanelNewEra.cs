/*
 * Shows a player's new-era notification. OnShow finds a GUI element by the event name plus the era
 * number, then fills the title, the Roman-numeral era heading, the description and the effects
 * text. It appends an empire-plan availability line and, when a given downloadable content is
 * shared, a medal line, and it sets the large and small icons. Nothing is filled when the element
 * is missing. OnHide releases the immersive image's dynamic texture by name.
 */
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using System.Collections;
using UnityEngine;

public class NotificationPanelNewEra : NotificationPanelBase
{
	#region Prefab variables
	public AgePrimitiveLabel	EraTitle;
	public AgePrimitiveLabel	EraDescription;
	public AgeModifierAlpha		EffectsGroupModifier;
	public AgePrimitiveLabel	EraEffects;
	#endregion

	#region Utility methods
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationNewEra;
	}
	#endregion

	#region Event handlers 
	protected override void OnSwitchAutoPopupCB(UnityEngine.GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationNewEra = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
	#endregion

	#region Overrides 
	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);

		if (guiNotification != null && notificationItem != null)
		{
			GuiNotificationNewEra gn = guiNotification as GuiNotificationNewEra;

			Cyrotor.Unity.Gui.GuiElement guiElement;
			// The key is the event name followed by the era number as text; for era 3 that is the
			// event name with "3" appended.
			if (gn != null && GuiService.GuiPanelHelper.TryGetGuiElement(gn.RaisedEvent.EventName + gn.TechnologyEraDefinition.TechnologyEraNumber, out guiElement))
			{
				this.Title.Text = "%NotificationNewEraDescription";
				// The era number is shown in Roman numerals, so era 3 becomes III.
				this.EraTitle.Text = string.Format(AgeLocalizer.Instance.LocalizeString("%NotificationEraNumberFormat"), AgeUtils.ToRoman(gn.TechnologyEraDefinition.TechnologyEraNumber));
				this.EraDescription.Text = guiElement.Description;
				this.EffectsGroupModifier.StartAnimation();
				this.EraEffects.Text = AgeLocalizer.Instance.LocalizeString("%NotificationNewEra" + gn.TechnologyEraDefinition.TechnologyEraNumber + "Effects");

				// The plan level starts at the era number and rises by one for empires tagged
				// FactionTraitDrakkens8. For example, era 3 with the tag gives level 4, which is
				// still listed. Era 4 with the tag gives 5, which is past the maximum of 4, so no
				// line is added.
				int empirePlanLevel = gn.TechnologyEraDefinition.TechnologyEraNumber;
				int empirePlanMaxLevel = 4;
				if (gn.PlayerEmpire.SimulationObject.Tags.Contains("FactionTraitDrakkens8"))
				{
					empirePlanLevel += 1;
				}

				if (empirePlanLevel <= empirePlanMaxLevel)
				{
					this.EraEffects.Text += "\n \n" + AgeLocalizer.Instance.LocalizeString("%AvailabilityEmpirePlanLevel" + empirePlanLevel);
				}

				IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
				// The medal line is added only for eras below 6 and only when that content is
				// shared.
				if (downloadableContentService != null && downloadableContentService.IsShared(DownloadableContent9.ReadOnlyName) && gn.TechnologyEraDefinition.TechnologyEraNumber < 6)
				{
					this.EraEffects.Text += "\n \n" + AgeLocalizer.Instance.LocalizeString("%MedalUnlockedByEra");
				}

				Texture2D texture;
				if (GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Large, out texture))
				{
					this.ImmersiveImage.Image = texture;
				}

				if (GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture))
				{
					this.Icon.Image = texture;
				}
			}
		}
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// The texture is released only when an image with a non-empty name is set.
		if (this.ImmersiveImage.Image != null && !string.IsNullOrEmpty(this.ImmersiveImage.Image.name))
		{
			AgeManager.Instance.ReleaseDynamicTexture(this.ImmersiveImage.Image.name);
		}
		
		yield return base.OnHide(instant);
	}
	#endregion
}
