/*
 * Drives the screen for a selected kaiju. It always shows a monster panel and a garrison panel,
 * and it adds a garrison control column and a region panel only when the active player owns the
 * kaiju and it is in garrison mode. Bind works out ownership into IsOtherEmpire, which OnShow and
 * RefreshContent then reuse. The bound kaiju's events keep the screen in step. A change of owner
 * away from the active player hides it, and a refresh resets the cursor when the kaiju is no
 * longer a garrison. Binds made before a game exists are stored and replayed by a coroutine.
 */
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.View;
using System.Collections;
using UnityEngine;

public class MetaPanelKaiju : MetaPanel
{
	/// <summary>
	/// The four subpanels are assigned through serialized fields rather than looked up, and the
	/// screen loads, shows, hides and unloads each of them itself.
	/// </summary>
	[SerializeField]
	private KaijuMonsterPanel kaijuMonsterPanel;

	[SerializeField]
	private GarrisonControlPanel garrisonControlPanel;

	[SerializeField]
	private KaijuGarrisonPanel kaijuGarrisonPanel;

	[SerializeField]
	private KaijuRegionPanel kaijuRegionPanel;

	private UnityCoroutine asyncBinding;

	private Kaiju asyncBindingkaiju;

	/// <summary>
	/// Left margin in pixels that makes room for the control column. It is multiplied by the high
	/// definition factor, so with that mode off it stays at 350, and a factor of 1.5 would give
	/// 525.
	/// </summary>
	private float defaultGarrisonContentOffset = 350f;

	public Kaiju Kaiju { get; private set; }

	protected bool IsOtherEmpire { get; set; }

	public override void RefreshContent()
	{
		base.RefreshContent();
		this.kaijuMonsterPanel.RefreshContent();
		this.kaijuGarrisonPanel.RefreshContent();
		this.kaijuRegionPanel.RefreshContent();
		// The control column exists only for the owner, so other empires skip its refresh. The
		// flag comes from the last Bind.
		if (!this.IsOtherEmpire)
		{
			this.garrisonControlPanel.RefreshContent();
		}
	}

	public override void Bind(params object[] parameters)
	{
		base.Bind(parameters);
		// Binding again, as showing the screen again does, first releases the previous binding.
		if (this.Kaiju != null)
		{
			this.Unbind();
		}
		Kaiju kaiju = parameters[0] as Kaiju;
		if (kaiju == null)
		{
			Diagnostics.LogWarning("Kaiju selection is null.");
			return;
		}
		if (base.Game == null)
		{
			if (this.asyncBinding == null)
			{
				this.asyncBindingkaiju = kaiju;
				this.asyncBinding = UnityCoroutine.StartCoroutine(this, this.BindAsync(), null);
				if (this.asyncBinding.IsFinished)
				{
					this.asyncBinding = null;
				}
			}
			return;
		}
		this.Kaiju = kaiju;
		// The monster panel is bound for every viewer, owner or not.
		this.kaijuMonsterPanel.Bind(this.Kaiju.KaijuGarrison);
		IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		// The active player controller is read without a null check, so Bind relies on one
		// existing once a game is loaded.
		this.IsOtherEmpire = (playerControllerRepository.ActivePlayerController.Empire != this.Kaiju.Empire);
		float scale = (!AgeUtils.HighDefinition) ? 1f : AgeUtils.HighDefinitionFactor;
		if (!this.IsOtherEmpire && this.Kaiju.OnGarrisonMode())
		{
			this.kaijuGarrisonPanel.GetComponent<AgeTransform>().PixelMarginLeft = this.defaultGarrisonContentOffset * scale;
			this.garrisonControlPanel.Bind(new object[]
			{
				this.Kaiju.KaijuGarrison
			});
			if (!this.garrisonControlPanel.IsVisible)
			{
				this.garrisonControlPanel.Show(new object[0]);
			}
			this.kaijuRegionPanel.Bind(this.Kaiju);
			if (!this.kaijuRegionPanel.IsVisible)
			{
				this.kaijuRegionPanel.Show(new object[0]);
			}
		}
		else
		{
			// Without the control column, the garrison panel takes the control panel's own left
			// margin, which pulls the panel back over the space the column would use.
			this.kaijuGarrisonPanel.GetComponent<AgeTransform>().PixelMarginLeft = this.garrisonControlPanel.GetComponent<AgeTransform>().PixelMarginLeft;
			if (this.garrisonControlPanel.IsVisible)
			{
				this.garrisonControlPanel.Hide(true);
			}
			if (this.kaijuRegionPanel.IsVisible)
			{
				this.kaijuRegionPanel.Hide(true);
			}
		}
		// The garrison panel is bound on both branches, since every viewer sees it.
		this.kaijuGarrisonPanel.Bind(this.Kaiju.KaijuGarrison);
		if (this.Kaiju != null)
		{
			// The handlers are attached after the subpanels are bound, and Unbind removes them, so
			// a rebind never leaves two subscriptions.
			this.Kaiju.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Kaiju_Refreshed);
			this.Kaiju.OnOwnerChanged += new Kaiju.OwnerChangedSignature(this.OnKaijuOwnerChanged);
		}
	}

	public override void Unbind()
	{
		// All four subpanels are unbound even when no kaiju was bound.
		this.kaijuGarrisonPanel.Unbind();
		this.garrisonControlPanel.Unbind();
		this.kaijuMonsterPanel.Unbind();
		this.kaijuRegionPanel.Unbind();
		if (this.Kaiju != null)
		{
			this.Kaiju.OnOwnerChanged -= new Kaiju.OwnerChangedSignature(this.OnKaijuOwnerChanged);
			this.Kaiju.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Kaiju_Refreshed);
		}
		this.Kaiju = null;
		base.Unbind();
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		// The control panel is given the garrison panel as its unit list before any panel loads.
		this.garrisonControlPanel.UnitListPanel = this.kaijuGarrisonPanel;
		this.kaijuMonsterPanel.Load();
		this.garrisonControlPanel.Load();
		this.kaijuGarrisonPanel.Load();
		this.kaijuRegionPanel.Load();
		yield break;
	}

	protected override IEnumerator OnHide(bool instant)
	{
		this.kaijuMonsterPanel.Hide(instant);
		this.garrisonControlPanel.Hide(instant);
		this.kaijuGarrisonPanel.Hide(instant);
		this.kaijuRegionPanel.Hide(instant);
		this.Unbind();
		yield return base.OnHide(instant);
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
		this.kaijuMonsterPanel.Show(new object[0]);
		// IsOtherEmpire still holds the value from the last Bind. That works only if Bind ran
		// before this show. As in Bind, the owner's column shows only in garrison mode.
		if (!this.IsOtherEmpire && this.Kaiju.OnGarrisonMode())
		{
			// The same margin is set as in Bind, because a show can follow a bind whose layout was
			// set for a different case.
			float scale = (!AgeUtils.HighDefinition) ? 1f : AgeUtils.HighDefinitionFactor;
			this.garrisonControlPanel.Show(parameters);
			this.kaijuGarrisonPanel.GetComponent<AgeTransform>().PixelMarginLeft = this.defaultGarrisonContentOffset * scale;
			this.kaijuRegionPanel.Show(new object[0]);
		}
		this.kaijuGarrisonPanel.Show(new object[0]);
		this.RefreshContent();
		yield break;
	}

	protected override void OnUnload()
	{
		// Unbinding comes before the unloads so that the subpanels are released before they are
		// unloaded.
		this.Unbind();
		this.kaijuGarrisonPanel.Unload();
		this.garrisonControlPanel.Unload();
		this.kaijuMonsterPanel.Unload();
		this.kaijuRegionPanel.Unload();
		base.OnUnload();
	}

	protected override void OnUnloadGame(IGame game)
	{
		if (base.IsVisible)
		{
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
		this.asyncBinding = null;
		if (this.asyncBindingkaiju != null)
		{
			this.Bind(new object[]
			{
				this.asyncBindingkaiju
			});
			this.asyncBindingkaiju = null;
		}
		yield break;
	}

	private void OnKaijuOwnerChanged(Empire lastOwner, Empire newOwner)
	{
		IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		// The screen closes instantly whenever the new owner is not the active player's empire.
		// The instant hide goes through OnHide, which unbinds the kaiju.
		if (playerControllerRepository.ActivePlayerController.Empire != newOwner)
		{
			this.Hide(true);
		}
	}

	private void Kaiju_Refreshed(object sender)
	{
		// This handler does nothing while the screen is hidden, and it never refreshes content. It
		// only resets the cursor.
		if (this.IsVisible)
		{
			bool restoreCursor = false;
			if (this.Kaiju != null)
			{
				// Once the kaiju is in army mode, or no kaiju is bound, the world cursor is
				// restored and any garrison-specific cursor is dropped.
				if (this.Kaiju.OnArmyMode())
				{
					restoreCursor = true;
				}
			}
			else
			{
				restoreCursor = true;
			}
			if (restoreCursor)
			{
				Services.GetService<ICursorService>().ChangeCursorBack(typeof(WorldCursor), new object[0]);
			}
		}
	}
}
