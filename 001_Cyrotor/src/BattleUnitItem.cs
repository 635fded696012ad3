/*
 * Shows one battle unit as a selectable list item with a portrait, faction logo, armor or health
 * readout, and a cover while the unit is not ready to play. Bind attaches the item to a
 * WorldBattleUnit and its cursor target, whose setters subscribe to property-change, death and
 * highlight events. Unbind clears these again, so each Bind is meant to be paired with an Unbind.
 * Property changes refresh the readout, the toggle callback keeps the cursor target selection in
 * line with the toggle, and items sort by descending round rank.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.View;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class BattleUnitItem : MonoBehaviour, IComparable, IComparable<BattleUnitItem>
{
	public AgeControlToggle SelectionToggle;

	public AgeModifierColorSwitch SelectionHighlightModifier;

	public AgeModifierColorSwitch SelectionColoredFrameModifier;

	public AgeModifierColorSwitch SelectionGrayFrameModifier;

	public AgePrimitiveImage FactionImage;

	public AgePrimitiveImage UnitImage;

	public AgePrimitiveImage HealthArmorIcon;

	public AgePrimitiveLabel HealthArmorLabel;

	public AgePrimitiveImage ForegroundImage;

	public HealthChangeAnimation HealthChangeAnimation;

	public Color FullLifeColor;

	public Color HalfLifeColor;

	public Color CricitalLifeColor;

	private WorldBattleUnit worldBattleUnit;

	private WorldBattleUnitCursorTarget worldBattleUnitCursorTarget;

	/// <summary>
	/// Set by SetTargeted. When the toggle is clicked while unchecked, a targeted item is switched
	/// on.
	/// </summary>
	private bool targeted;

	/// <summary>
	/// Receives the dying-unit message and decides whether toggling changes cursor selection; it
	/// may be null.
	/// </summary>
	private GameObject selectionClient;

	private IGuiPanelHelper guiPanelHelper;

	public AgeTransform AgeTransform
	{
		get
		{
			// Looks the component up on each access. The assert fires only when the component is
			// missing, and null is still returned.
			AgeTransform component = base.GetComponent<AgeTransform>();
			if (component == null)
			{
				Diagnostics.Assert(component != null, "The BattleUnitsQueueItem does not contain a AgeTransform component");
			}
			return component;
		}
	}

	public WorldBattleUnit WorldBattleUnit
	{
		get
		{
			return this.worldBattleUnit;
		}
		private set
		{
			// Detaches from the previous unit before attaching to the new one, so rebinding or
			// setting null leaves no handler of this item on the old unit.
			if (this.worldBattleUnit != null)
			{
				this.worldBattleUnit.EncounterUnit.SimulationPropertyChanged -= new EventHandler<EncounterUnitPropertyChangedEventArgs>(this.EncounterUnit_SimulationPropertyChanged);
				this.worldBattleUnit.UnitDie -= new EventHandler<WorldBattleUnitDieEventArgs>(this.WorldBattleUnit_UnitDie);
			}
			this.worldBattleUnit = value;
			if (this.worldBattleUnit != null)
			{
				this.worldBattleUnit.EncounterUnit.SimulationPropertyChanged += new EventHandler<EncounterUnitPropertyChangedEventArgs>(this.EncounterUnit_SimulationPropertyChanged);
				this.worldBattleUnit.UnitDie += new EventHandler<WorldBattleUnitDieEventArgs>(this.WorldBattleUnit_UnitDie);
			}
		}
	}

	public WorldBattleUnitCursorTarget WorldBattleUnitCursorTarget
	{
		get
		{
			return this.worldBattleUnitCursorTarget;
		}
		private set
		{
			if (this.worldBattleUnitCursorTarget != null)
			{
				this.worldBattleUnitCursorTarget.HighlightChanged -= new EventHandler<CursorTargetEventArgs>(this.WorldBattleUnitCursorTarget_HighlightChanged);
			}
			this.worldBattleUnitCursorTarget = value;
			if (this.worldBattleUnitCursorTarget != null)
			{
				this.worldBattleUnitCursorTarget.HighlightChanged += new EventHandler<CursorTargetEventArgs>(this.WorldBattleUnitCursorTarget_HighlightChanged);
			}
		}
	}

	private GuiUnit GuiUnit { get; set; }

	public void Bind(WorldBattleUnit worldBattleUnit, GameObject selectionClient)
	{
		this.guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		Diagnostics.Assert(this.guiPanelHelper != null, "Unable to access GuiPanelHelper");
		Diagnostics.Assert(worldBattleUnit != null);
		Diagnostics.Assert(worldBattleUnit.Unit != null);
		Diagnostics.Assert(worldBattleUnit.Unit.Garrison != null);
		Diagnostics.Assert(worldBattleUnit.Unit.Garrison.Empire != null);
		// The unit is set first because the cursor target is read from it. GuiUnit must exist
		// before the two refresh calls below, which read it.
		this.WorldBattleUnit = worldBattleUnit;
		this.WorldBattleUnitCursorTarget = this.WorldBattleUnit.CursorTarget;
		this.selectionClient = selectionClient;
		// Units whose design is a UnitProfile get a GuiHero view and others a plain GuiUnit; both
		// are built on the encounter's duplicated simulation object.
		if (this.WorldBattleUnit.Unit.UnitDesign is UnitProfile)
		{
			this.GuiUnit = new GuiHero(this.WorldBattleUnit.Unit, this.WorldBattleUnit.EncounterUnit.UnitDuplicatedSimulationObject);
		}
		else
		{
			this.GuiUnit = new GuiUnit(this.WorldBattleUnit.Unit, this.WorldBattleUnit.EncounterUnit.UnitDuplicatedSimulationObject);
		}
		this.RefreshUnitImage();
		this.RefreshUnitFaction();
		this.SelectionToggle.State = false;
		// Load here is matched by Unload in Unbind.
		this.HealthChangeAnimation.Load();
		this.HealthChangeAnimation.Hide();
	}

	public void Unbind()
	{
		// Clearing the two properties through their setters unsubscribes the event handlers.
		this.GuiUnit = null;
		this.WorldBattleUnitCursorTarget = null;
		this.WorldBattleUnit = null;
		this.guiPanelHelper = null;
		this.HealthChangeAnimation.Hide();
		this.HealthChangeAnimation.Unload();
	}

	public void RefreshContent()
	{
		StaticString iconPropertyName;
		// Armor takes priority: with any armor the label shows armor alone, such as 12, and with
		// none it shows health over maximum health, such as 30/50. The icon follows the chosen
		// property.
		if (this.GuiUnit.Armor > 0.0)
		{
			iconPropertyName = SimulationProperties.Armor;
			this.HealthArmorLabel.Text = GuiFormater.FormatGui(this.GuiUnit.Armor, false, true, false, 1);
		}
		else
		{
			iconPropertyName = SimulationProperties.Health;
			this.HealthArmorLabel.Text = GuiFormater.FormatGui(this.GuiUnit.Health, false, true, false, 1) + "/" + GuiFormater.FormatGui(this.GuiUnit.MaximumHealth, false, true, false, 1);
		}
		Cyrotor.Unity.Gui.GuiElement guiElement;
		Texture2D texture2D;
		if (this.guiPanelHelper.TryGetGuiElement(iconPropertyName, out guiElement) && this.guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture2D))
		{
			this.HealthArmorIcon.Image = texture2D;
		}
		// The foreground image covers the item until the unit is ready to play.
		if (this.WorldBattleUnit.IsReadyToPlay)
		{
			this.ForegroundImage.AgeTransform.Alpha = 0f;
		}
		else
		{
			this.ForegroundImage.AgeTransform.Alpha = 1f;
		}
	}

	public int CompareTo(BattleUnitItem other)
	{
		// Negated so that a higher UnitRoundRank sorts first: with ranks 5 and 2, the rank-5 item
		// gets a negative result and is placed ahead.
		return -this.WorldBattleUnit.UnitRoundRank.CompareTo(other.WorldBattleUnit.UnitRoundRank);
	}

	public int CompareTo(object obj)
	{
		// Uses a direct cast, so an object of another type throws InvalidCastException.
		return this.CompareTo((BattleUnitItem)obj);
	}

	public void SetTargeted(bool targeted)
	{
		this.targeted = targeted;
		if (this.targeted)
		{
			this.SelectionGrayFrameModifier.OverrideRGB(new Color(0.7f, 0.7f, 0.7f));
		}
		else
		{
			this.SelectionGrayFrameModifier.OverrideRGB(Color.white);
		}
	}

	private void OnToggleUnitItemCB(GameObject obj)
	{
		// Clicking an unchecked but targeted item checks it. The targeted mark is then cleared in
		// every case.
		if (!this.SelectionToggle.State && this.targeted)
		{
			this.SelectionToggle.State = true;
		}
		this.SetTargeted(false);
		// Cursor selection follows the toggle only when a selection client is set. Checked selects
		// this unit's cursor target unless it is already selected, and unchecked clears the
		// selection only when this target is the selected one.
		if (this.selectionClient != null)
		{
			if (this.SelectionToggle.State)
			{
				if (!this.WorldBattleUnitCursorTarget.Selected)
				{
					Services.GetService<ICursorTargetService>().Select(this.WorldBattleUnitCursorTarget);
				}
			}
			else if (this.WorldBattleUnitCursorTarget.Selected)
			{
				Services.GetService<ICursorTargetService>().Select(null);
			}
		}
	}

	private void RefreshUnitImage()
	{
		this.UnitImage.Image = this.GuiUnit.GetPortraitTexture(GuiPanel.IconSize.Small);
		IGuiPanelHelper panelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		Diagnostics.Assert(panelHelper != null, "Unable to access GuiPanelHelper");
		IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
		// The shifted large icon replaces the small portrait only when the content service exists,
		// reports that content as shared and the unit is shifted. If the icon lookup fails, the
		// portrait stays.
		if (downloadableContentService != null && downloadableContentService.IsShared(DownloadableContent13.ReadOnlyName) && this.GuiUnit.IsShifted)
		{
			Cyrotor.Unity.Gui.GuiElement guiElement;
			Texture2D texture2D;
			if (panelHelper.TryGetGuiElement(this.GuiUnit.UnitDesign.Name, out guiElement) && panelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.ShiftedLarge, out texture2D))
			{
				this.UnitImage.Image = texture2D;
			}
		}
		// Units with current health of zero or below are greyed out.
		if (this.WorldBattleUnit.HealthCurrent > 0f)
		{
			this.UnitImage.TintColor = Color.white;
		}
		else
		{
			this.UnitImage.TintColor = Color.grey;
		}
	}

	private void RefreshUnitFaction()
	{
		IGameService gameService = Services.GetService<IGameService>();
		IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
		// The icon and color are resolved relative to the active player's empire, and the same
		// color tints the highlight, the colored frame and the health or armor readout.
		Empire empire = playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
		this.FactionImage.Image = this.GuiUnit.GetFactionIcon(GuiPanel.IconSize.LogoSmall, empire);
		Color empireColor = this.GuiUnit.GetEmpireColor(empire);
		this.FactionImage.TintColor = empireColor;
		this.SelectionHighlightModifier.OverrideRGB(empireColor);
		this.SelectionColoredFrameModifier.OverrideRGB(empireColor);
		this.HealthArmorLabel.TintColor = empireColor;
		this.HealthArmorIcon.TintColor = empireColor;
	}

	private void EncounterUnit_SimulationPropertyChanged(object sender, EncounterUnitPropertyChangedEventArgs e)
	{
		// Only health changes play the change animation, using the new value and the difference;
		// every property change refreshes the readout.
		if (e.PropertyName == SimulationProperties.Health)
		{
			this.HealthChangeAnimation.Show(e.NewValue, e.DiffValue, this.GuiUnit.AttackingHitInfo, GuiPanel.IconSize.Small);
		}
		this.RefreshContent();
	}

	private void WorldBattleUnit_UnitDie(object sender, WorldBattleUnitDieEventArgs e)
	{
		// Tells the selection client that this unit is dying. selectionClient may be null and is
		// checked here.
		if (this.selectionClient != null)
		{
			this.selectionClient.SendMessage("OnDyingWorldBattleUnit", this.WorldBattleUnit);
		}
	}

	private void WorldBattleUnitCursorTarget_HighlightChanged(object sender, CursorTargetEventArgs e)
	{
	}
}
