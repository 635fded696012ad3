using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// The empire's resources: each is a property of the empire, its stock.
/// </summary>
public class DepartmentOfTheTreasury : Agency
{
	public DepartmentOfTheTreasury(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// Whether an empire meets all the prerequisites of a constructible.
	/// </summary>
	public static bool CheckConstructiblePrerequisites(Cyrotor.Unity.Game.Empire empire, ConstructibleElement constructibleElement, ConstructionFlags flags)
	{
		return constructibleElement.Prerequisites == null || constructibleElement.Prerequisites.All((Cyrotor.Unity.Simulation.Advanced.Prerequisite prerequisite) => prerequisite.Check(empire.SimulationObject));
	}

	/// <summary>
	/// Gets the stock of a resource, a property of the given object.
	/// </summary>
	public bool TryGetResourceStockValue(SimulationObject simulationObject, StaticString resourceName, out float value, bool silent = false)
	{
		value = 0f;
		if (simulationObject.GetProperty(resourceName) == null)
		{
			if (!silent)
			{
				Diagnostics.LogWarning("No stock of resource '{0}' on '{1}'.", resourceName, simulationObject.Name);
			}
			return false;
		}
		value = simulationObject.GetPropertyValue(resourceName);
		return true;
	}

	public bool CanAfford(float cost, StaticString resourceName)
	{
		float stock;
		return this.TryGetResourceStockValue(base.Empire.SimulationObject, resourceName, out stock, true) && stock >= cost;
	}

	/// <summary>
	/// The names of the resources.
	/// </summary>
	public static class Resources
	{
		public static readonly StaticString EmpireMoney = new StaticString("EmpireMoney");

		public static readonly StaticString CityGrowth = new StaticString("CityGrowth");

		public static readonly StaticString ActionPoint = new StaticString("ActionPoint");
	}
}
