/*
 * Drives the screen for a selected fortress. It binds the fortress into an info panel, a garrison
 * panel and the shared oceanic region panel, and it refreshes all of them whenever the fortress's
 * simulation properties refresh. Subscription to that refresh follows the Fortress setter, so
 * binding and unbinding only need to assign the property. As with the other meta panels, a bind
 * made before a game exists is stored and replayed by a coroutine once the game loads.
 */
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.View;
using System;
using System.Collections;
using UnityEngine;

public class MetaPanelFortress : MetaPanel
{
	/// <summary>
	/// Static, so it is shared by every instance. It holds the fortress of the most recent refresh
	/// that had a fortress bound, and it is not cleared on unbind.
	/// </summary>
	public static Fortress CurrentFortress;

	public Transform FortressGarrisonPanelPrefab;

	public AgeTransform FortressGarrisonFrame;

	private FortressInfoPanel fortressInfoPanel;

	private FortressGarrisonPanel fortressGarrisonPanel;

	private UnityCoroutine binding;

	private Fortress fortress;

	private Fortress bindingFortress;

	/// <summary>
	/// The setter moves the Refreshed handler from the old fortress to the new one, so assigning
	/// null is enough to stop refreshes.
	/// </summary>
	public Fortress Fortress
	{
		get
		{
			return this.fortress;
		}
		private set
		{
			if (this.fortress != null)
			{
				this.Fortress.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Fortress_Refreshed);
			}
			this.fortress = value;
			if (this.fortress != null)
			{
				this.Fortress.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Fortress_Refreshed);
			}
		}
	}

	public override void Bind(params object[] parameters)
	{
		base.Bind(parameters);
		if (this.Fortress != null)
		{
			this.Unbind();
		}
		// With no parameters the screen stays unbound after releasing any previous fortress.
		if (parameters.Length == 0)
		{
			return;
		}
		Fortress fortress = parameters[0] as Fortress;
		if (fortress == null)
		{
			Diagnostics.LogWarning("Fortress selection is null.");
			return;
		}
		if (base.Game == null)
		{
			if (this.binding == null)
			{
				this.bindingFortress = fortress;
				this.binding = UnityCoroutine.StartCoroutine(this, this.BindAsync(), null);
				if (this.binding.IsFinished)
				{
					this.binding = null;
				}
			}
			return;
		}
		// The subpanels are bound only on this direct path. A deferred bind reaches them when
		// BindAsync calls Bind again.
		this.Fortress = fortress;
		this.fortressInfoPanel.Bind(new object[]
		{
			this.Fortress
		});
		this.fortressGarrisonPanel.Bind(new object[]
		{
			this.Fortress
		});
		// The oceanic region panel is a shared GUI panel fetched from the service on every use,
		// not a field of this screen.
		base.GuiService.GetGuiPanel<OceanicRegionPanel>().Bind(new object[]
		{
			this.Fortress
		});
	}

	public override AgeTransform GetTooltipAnchor()
	{
		return base.GetComponent<AgeTransform>();
	}

	public override AgeTooltipAnchorMode GetTooltipAnchorMode()
	{
		return AgeTooltipAnchorMode.DOCK_BOTTOM_HORIZONTAL_RIGHT;
	}

	public override void RefreshContent()
	{
		// With no fortress bound, nothing refreshes, not even the base content.
		if (this.Fortress != null)
		{
			base.RefreshContent();
			MetaPanelFortress.CurrentFortress = this.Fortress;
			base.GuiService.GetGuiPanel<OceanicRegionPanel>().RefreshContent();
			this.fortressInfoPanel.RefreshContent();
			this.fortressGarrisonPanel.RefreshContent();
		}
	}

	public override void Unbind()
	{
		if (this.Fortress != null)
		{
			this.fortressInfoPanel.Unbind();
			this.fortressGarrisonPanel.Unbind();
			base.GuiService.GetGuiPanel<OceanicRegionPanel>().Unbind();
		}
		this.Fortress = null;
		base.Unbind();
	}

	protected override IEnumerator OnHide(bool instant)
	{
		this.fortressInfoPanel.Hide(instant);
		this.fortressGarrisonPanel.Hide(instant);
		base.GuiService.GetGuiPanel<OceanicRegionPanel>().Hide(instant);
		this.Unbind();
		yield return base.OnHide(instant);
		yield break;
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.fortressInfoPanel = base.GuiService.GetGuiPanel<FortressInfoPanel>();
		this.fortressInfoPanel.Load();
		// The info panel is shared from the GUI service, but the garrison panel is created here
		// from the prefab inside the garrison frame. It takes its position modifier from that
		// frame.
		this.fortressGarrisonPanel = GuiPanel.Instanciate<FortressGarrisonPanel>(this.FortressGarrisonFrame, this.FortressGarrisonPanelPrefab, null);
		this.fortressGarrisonPanel.PositionModifier = this.FortressGarrisonFrame.GetComponent<AgeModifierPosition>();
		this.fortressGarrisonPanel.Load();
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		base.GuiService.Show(typeof(CurrentQuestPanel), new object[0]);
		base.GuiService.Show(typeof(CityLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(CampLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(ArmyLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(VillageLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(FortressLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(PointOfInterestLayerPanel), new object[0]);
		base.GuiService.Show(typeof(DeviceLayerPanel), new object[0]);
		base.GuiService.Show(typeof(KaijuGarrisonLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(CreepingNodeConstructionLabelLayerPanel), new object[0]);
		base.GuiService.GetGuiPanel<OceanicRegionPanel>().Show(parameters);
		// The info and garrison panels stay hidden only when the fortress counts as occupied but
		// has no occupant. An unoccupied fortress, or one with a known occupant, shows both.
		// OnShow needs a bound Fortress.
		if (this.Fortress.Occupant != null || !this.Fortress.IsOccupied)
		{
			this.fortressInfoPanel.Show(parameters);
			this.fortressGarrisonPanel.Show(parameters);
		}
		this.RefreshContent();
		IAudioEventService service = Services.GetService<IAudioEventService>();
		// The audio service is asserted rather than checked, so the selection sound plays on every
		// show.
		Diagnostics.Assert(service != null);
		service.Play2DEvent("Gui/Interface/CitySelection");
		yield break;
	}

	protected override void OnUnload()
	{
		this.Unbind();
		this.fortressInfoPanel.Unload();
		this.fortressGarrisonPanel.Unload();
		// The garrison panel was created by this screen in OnLoad, so it is unloaded and destroyed
		// here as well.
		UnityEngine.Object.Destroy(this.fortressGarrisonPanel);
		base.OnUnload();
	}

	protected override void OnUnloadGame(IGame game)
	{
		if (base.IsVisible)
		{
			// An instant hide runs OnHide, which hides the subpanels and unbinds the fortress.
			this.Hide(true);
		}
		base.OnUnloadGame(game);
	}

	private IEnumerator BindAsync()
	{
		while (base.Game == null)
		{
			yield return null;
		}
		// The handle is cleared before rebinding so a later bind made without a game can start a
		// new wait.
		this.binding = null;
		if (this.bindingFortress != null)
		{
			this.Bind(new object[]
			{
				this.bindingFortress
			});
			this.bindingFortress = null;
		}
		yield break;
	}

	private void Fortress_Refreshed(object sender)
	{
		// Every simulation refresh of the bound fortress redraws the whole screen, including all
		// three subpanels.
		this.RefreshContent();
	}
}
