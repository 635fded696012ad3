using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

/// <summary>
/// The empire's research: which technologies it has researched. A researched technology's
/// descriptors are held by the empire's research object, a child of the empire.
/// </summary>
public class DepartmentOfScience : Agency
{
	/// <summary>
	/// The technology whose research lets an empire's armies take ships.
	/// </summary>
	public static readonly StaticString ShipTechnologyName = new StaticString("TechnologyDefinitionShip");

	private readonly HashSet<StaticString> researchedTechnologies = new HashSet<StaticString>();

	public DepartmentOfScience(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// The highest era of the technology database.
	/// </summary>
	public static int GetMaxEraNumber()
	{
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		return (database == null || !database.OfType<TechnologyEraDefinition>().Any()) ? 0 : database.OfType<TechnologyEraDefinition>().Max((TechnologyEraDefinition era) => era.TechnologyEraNumber);
	}

	public ConstructibleElement.State GetTechnologyState(ConstructibleElement technology)
	{
		return this.researchedTechnologies.Contains(technology.Name) ? ConstructibleElement.State.Researched : ConstructibleElement.State.Available;
	}

	public bool HaveResearchedShipTechnology()
	{
		return this.researchedTechnologies.Contains(DepartmentOfScience.ShipTechnologyName);
	}

	/// <summary>
	/// A constructible of the research: a technology.
	/// </summary>
	public class ConstructibleElement : global::ConstructibleElement
	{
		/// <summary>
		/// Where an empire's research of a technology stands.
		/// </summary>
		public enum State
		{
			Available,
			Researched,
		}

		public KaijuUnlockCost KaijuUnlockCost { get; set; }
	}
}
