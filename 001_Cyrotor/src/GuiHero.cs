using Cyrotor.Unity.Simulation;

/// <summary>
/// A hero, a unit whose design is a unit profile, as the GUI shows it.
/// </summary>
public class GuiHero : GuiUnit
{
	public GuiHero(Unit unit, SimulationObject simulationObject) : base(unit, simulationObject)
	{
	}
}
