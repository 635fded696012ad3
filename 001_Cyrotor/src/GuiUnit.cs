using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using UnityEngine;

/// <summary>
/// A unit as the GUI shows it. Its properties are read from its simulation object: the unit's
/// own, or the copy that a battle changes.
/// </summary>
public class GuiUnit
{
	public GuiUnit(Unit unit)
	{
		this.Unit = unit;
		this.SimulationObject = unit.SimulationObject;
	}

	public GuiUnit(Unit unit, SimulationObject simulationObject)
	{
		this.Unit = unit;
		this.SimulationObject = simulationObject;
	}

	public Unit Unit { get; private set; }

	public SimulationObject SimulationObject { get; private set; }

	public UnitDesign UnitDesign
	{
		get
		{
			return this.Unit.UnitDesign;
		}
	}

	public float Armor
	{
		get
		{
			return this.SimulationObject.GetPropertyValue(SimulationProperties.Armor);
		}
	}

	public float Health
	{
		get
		{
			return this.SimulationObject.GetPropertyValue(SimulationProperties.Health);
		}
	}

	public float MaximumHealth
	{
		get
		{
			return this.SimulationObject.GetPropertyValue(SimulationProperties.MaximumHealth);
		}
	}

	/// <summary>
	/// Gets or sets the kind of the last hit that the unit took (the index of its "HitInfo" GUI
	/// element): 0, a plain hit, since the battles report no other kind.
	/// </summary>
	public int AttackingHitInfo { get; set; }

	public bool IsShifted
	{
		get
		{
			return this.SimulationObject.Tags.Contains(Unit.ReadOnlyShiftedForm);
		}
	}

	/// <summary>
	/// Gives the icon of that size of the unit design's GUI element, or null.
	/// </summary>
	public Texture2D GetPortraitTexture(StaticString size)
	{
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		GuiElement guiElement;
		Texture2D texture;
		return (guiPanelHelper.TryGetGuiElement(this.UnitDesign.Name, out guiElement) && guiPanelHelper.TryGetTextureFromIcon(guiElement, size, out texture)) ? texture : null;
	}

	/// <summary>
	/// Gives the logo of the unit's empire, its faction's image; every observer sees the same.
	/// </summary>
	public Texture2D GetFactionIcon(StaticString size, Empire observer)
	{
		return new GuiFaction(this.Unit.Garrison.Empire.Faction).GetImageTexture(size, false);
	}

	/// <summary>
	/// Gives the colour of the unit's empire; every observer sees the same.
	/// </summary>
	public Color GetEmpireColor(Empire observer)
	{
		return this.Unit.Garrison.Empire.Color;
	}
}
