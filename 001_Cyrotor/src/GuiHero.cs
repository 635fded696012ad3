using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A hero as the GUI shows it: the title and portrait of its profile's GUI element.
/// </summary>
public class GuiHero : GuiUnit
{
	private readonly GuiElement guiElement;

	public GuiHero(Unit unit, Empire observer) : this(unit, unit.SimulationObject)
	{
	}

	public GuiHero(Unit unit, SimulationObject simulationObject) : base(unit, simulationObject)
	{
		Services.GetService<IGuiService>().GuiPanelHelper.TryGetGuiElement(unit.UnitDesign.Name, out this.guiElement);
	}

	/// <summary>
	/// Gets the hero's title: its profile's, or the profile's name when it has no GUI element.
	/// </summary>
	public string Title
	{
		get
		{
			return (this.guiElement == null) ? (string)this.Unit.UnitDesign.Name : AgeLocalizer.Instance.LocalizeString(this.guiElement.Title);
		}
	}
}
