using Cyrotor.Unity.Simulation;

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
}
