/*
 * Fills a popup that announces a spawned Kaiju. OnShow reads the GuiNotificationKaijuSpawned and
 * stores its player empire, then sets the title, localized description and both icons from the
 * matching GUI element. It then parses the KaijuProperties simulation descriptor into effect
 * descriptions and passes them to the effect mapper. The mapper must be initialized in OnLoadGame
 * before OnShow loads effects into it, and OnHide empties the shared effect list and unloads the
 * mapper so each showing starts from nothing. The go-to button starts hidden and is shown only
 * when a given downloadable content is shared; its callback centers the view on the Kaiju's
 * garrison or army.
 */
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationPanelKaijuSpawned : NotificationPanelBase
{
	#region Prefab variables
	public AgeTransform	DescriptionGroup;
	public AgeControlScrollView DescriptionSW;
	public AgeControlScrollView EffectsSW;
	public AgePrimitiveLabel    Description;
	public AgeTransform			EffectsGroup;
	public GuiEffectMapper		KaijuPropertiesMapper;
	public AgeTransform GoToKaijuButton;
	public AgeTransform GoToKaijuButtonContent;
	#endregion

	#region Local variables
	/// <summary>
	/// Filled by the simulation parser in OnShow and read by the mapper; it is cleared in OnHide so
	/// entries from one showing do not carry into the next.
	/// </summary>
	private List<Cyrotor.Unity.Gui.SimulationEffect.EffectDescription>	effectDescriptions = new List<Cyrotor.Unity.Gui.SimulationEffect.EffectDescription>();
	public static readonly  StaticString UrkanSpawnedPropertiesString= "%UrkanSpawnedProperties";
	public static readonly  StaticString KaijuPropertiesDescriptorName = "KaijuProperties";

	#endregion

	public Empire PlayerEmpire { get; set; }

	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		// The toggle mirrors this notification type's own auto-popup setting, and
		// OnSwitchAutoPopupCB writes it back.
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationKaijuSpawned;
	}

	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		// Calls the base DefineAutoPopupStatus directly, skipping the override above, so the
		// toggle is not set again from the value just written.
		this.guiNotificationSettingsService.AutoPopupNotificationKaijuSpawned = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}


	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		IGuiService guiService = Services.GetService<IGuiService>();
		global::Cyrotor.Diagnostics.Assert(guiService != null);
		// OnShow calls LoadEffects on this mapper, so it must be initialized once per loaded game
		// before any showing.
		this.KaijuPropertiesMapper.Initialize(guiService, true);
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);

		IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
		global::Cyrotor.Diagnostics.Assert(downloadableContentService != null);

		// Without both objects all content filling is skipped, but the button visibility below is
		// still applied.
		if (guiNotification != null && notificationItem != null)
		{
			GuiNotificationKaijuSpawned gn = guiNotification as GuiNotificationKaijuSpawned;
			if (gn != null)
			{
				this.PlayerEmpire = gn.PlayerEmpire;
				DepartmentOfPlanificationAndDevelopment agencyPlanification = this.PlayerEmpire.GetAgency<DepartmentOfPlanificationAndDevelopment>();

				Cyrotor.Unity.Gui.GuiElement guiElement;
				if (GuiService.GuiPanelHelper.TryGetGuiElement(gn.GetGuiElementName(), out guiElement))
				{
					this.Title.Text = guiElement.Title;

					this.Description.Text = AgeLocalizer.Instance.LocalizeString(guiElement.Description);
					// The label takes the viewport's height so the description fills the visible
					// scroll area.
					this.Description.AgeTransform.Height = this.DescriptionSW.Viewport.Height;

					Texture2D texture;
					if (GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture))
					{
						this.Icon.Image = texture;
					}

					if (GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Large, out texture))
					{
						this.ImmersiveImage.Image = texture;
					}
				}

				IGuiService guiService = Services.GetService<IGuiService>();
				// Fills effectDescriptions from the descriptor named KaijuProperties, using the
				// "ClassEmpire" class.
				guiService.GuiSimulationParser.ParseSimulationDescriptor(KaijuPropertiesDescriptorName, this.effectDescriptions, "ClassEmpire", null, true, false, false);
				this.EffectsGroup.Visible = true;
				this.KaijuPropertiesMapper.LoadEffects(this.effectDescriptions, true);

								
				AgeTransform mapperTransform = this.KaijuPropertiesMapper.GetComponent<AgeTransform>();
				// The mapper's transform takes the height of its effects list so that
				// EffectsGroup.Height, read next, matches the loaded effects.
				mapperTransform.Height = this.KaijuPropertiesMapper.EffectsList.Height;

				// The margin is the effects group height plus 2 pixels, scaled in high definition;
				// for example, a 100 high group with a factor of 2 gives 100 + 2 × 2 = 104.
				this.DescriptionGroup.PixelMarginBottom = this.EffectsGroup.Height + 2.0f * ((!AgeUtils.HighDefinition) ? 1.0f : AgeUtils.HighDefinitionFactor);

				this.EffectsSW.ResetDown();
			}
		}

        // The chained assignment hides the button and disables its content in one step, so both
        // stay hidden unless the check below passes.
        this.GoToKaijuButtonContent.Enable = this.GoToKaijuButton.Visible = false;
        if (downloadableContentService.IsShared(DownloadableContent20.ReadOnlyName))
        {
            this.GoToKaijuButtonContent.Enable = this.GoToKaijuButton.Visible = true;
        }

			
        yield break;
	}


	protected override IEnumerator OnHide(bool instant)
	{    
		// Cleared before the base hide runs, which keeps the list and the mapper empty until the
		// next OnShow refills them.
		this.effectDescriptions.Clear();
        this.KaijuPropertiesMapper.UnloadEffects();
		yield return base.OnHide(instant);
		yield break;
	}

    private void GoToKaijuCB(GameObject obj)
	{
        IViewService viewService = Services.GetService<IViewService>();
        GuiNotificationKaijuSpawned gn = this.guiNotification as GuiNotificationKaijuSpawned;

        // The garrison takes precedence over the army. If neither exists the view stays where it
        // is, but the panel still closes.
        if(gn.Kaiju.KaijuGarrison != null)
        {
            viewService.SelectAndCenter(gn.Kaiju.KaijuGarrison, true);
        }
        else if (gn.Kaiju.KaijuArmy != null)
        {
            viewService.SelectAndCenter(gn.Kaiju.KaijuArmy, true);
        }

        this.Hide(false);

	}

    private void OnShowLocation(WorldPosition worldPosition)
	{
        IViewService viewService = Services.GetService<IViewService>();
        // The view centers on the position and the panel hides only when a view service is found.
        if(viewService != null){
 			viewService.SelectAndCenter(worldPosition);
			this.Hide(false);
        }
	}
}
