using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using UnityEngine;

/// <summary>
/// The empire's research: which technologies it has researched. A researched technology's
/// descriptors are held by the empire's research object, a child of the empire, which is also
/// tagged with the technology's name (what a technology prerequisite looks for). The empire
/// starts in the first era.
/// </summary>
public class DepartmentOfScience : Agency
{
	/// <summary>
	/// The technology whose research lets an empire's armies take ships.
	/// </summary>
	public static readonly StaticString ShipTechnologyName = new StaticString("TechnologyDefinitionShip");

	public static readonly StaticString ClassResearch = new StaticString("ClassResearch");

	private readonly HashSet<StaticString> researchedTechnologies = new HashSet<StaticString>();

	private SimulationObjectWrapper research;

	public delegate void ConstructibleElementEventHandler(object sender, ConstructibleElementEventArgs e);

	public event DepartmentOfScience.ConstructibleElementEventHandler TechnologyUnlocked;

	public DepartmentOfScience(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// Gives the technology's image of that size, from its GUI element; null when it has none.
	/// </summary>
	public static Texture2D GetTechnologyImage(TechnologyDefinition technologyDefinition, StaticString size)
	{
		IGuiService guiService = Services.GetService<IGuiService>();
		GuiElement guiElement;
		Texture2D texture;
		return (guiService.GuiPanelHelper.TryGetGuiElement(technologyDefinition.Name, out guiElement) && guiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, size, out texture)) ? texture : null;
	}

	/// <summary>
	/// Makes the tooltip of a technology: its class is the technologies', its data the
	/// constructibles that the technology unlocks (the technology itself when it unlocks none).
	/// </summary>
	public static void BuildTechnologyTooltip(TechnologyDefinition technologyDefinition, Empire empire, AgeTooltip tooltip, MultipleConstructibleTooltipData.TechnologyState state)
	{
		List<global::ConstructibleElement> unlocks = technologyDefinition.GetUnlocksByTechnology();
		if (unlocks.Count == 0)
		{
			unlocks.Add(technologyDefinition);
		}
		tooltip.Class = TechnologyDefinition.ReadOnlyCategory;
		tooltip.Content = technologyDefinition.Name;
		tooltip.ClientData = new MultipleConstructibleTooltipData(empire, empire, unlocks, technologyDefinition, state);
	}

	/// <summary>
	/// The highest era of the technology database.
	/// </summary>
	public static int GetMaxEraNumber()
	{
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		return (database == null || !database.OfType<TechnologyEraDefinition>().Any()) ? 0 : database.OfType<TechnologyEraDefinition>().Max((TechnologyEraDefinition era) => era.TechnologyEraNumber);
	}

	/// <summary>
	/// The era of a technology: the highest of the eras that its prerequisites require, or that
	/// of an era itself.
	/// </summary>
	public static int GetTechnologyEraNumber(global::ConstructibleElement technology)
	{
		TechnologyEraDefinition era = technology as TechnologyEraDefinition;
		if (era != null)
		{
			return era.TechnologyEraNumber;
		}
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		if (database == null || technology.Prerequisites == null)
		{
			return 0;
		}
		return technology.Prerequisites.OfType<TechnologyPrerequisite>().Select((TechnologyPrerequisite prerequisite) => database.GetValue(prerequisite.SimulationDescriptorReference) as TechnologyEraDefinition).Where((TechnologyEraDefinition prerequisiteEra) => prerequisiteEra != null).Select((TechnologyEraDefinition prerequisiteEra) => prerequisiteEra.TechnologyEraNumber).DefaultIfEmpty(0).Max();
	}

	/// <summary>
	/// The empire's era: the highest of the eras it has researched.
	/// </summary>
	public int GetCurrentEraNumber()
	{
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		return (database == null) ? 0 : this.researchedTechnologies.Select((StaticString name) => database.GetValue(name) as TechnologyEraDefinition).Where((TechnologyEraDefinition era) => era != null).Select((TechnologyEraDefinition era) => era.TechnologyEraNumber).DefaultIfEmpty(0).Max();
	}

	public ConstructibleElement.State GetTechnologyState(global::ConstructibleElement technology)
	{
		return this.GetTechnologyState(technology.Name);
	}

	public ConstructibleElement.State GetTechnologyState(StaticString technologyName)
	{
		return this.researchedTechnologies.Contains(technologyName) ? ConstructibleElement.State.Researched : ConstructibleElement.State.Available;
	}

	/// <summary>
	/// Gets the state of the technology of that name.
	/// </summary>
	public ConstructibleElement.State GetTechnologyState(string technologyName)
	{
		return this.researchedTechnologies.Contains(technologyName) ? ConstructibleElement.State.Researched : ConstructibleElement.State.Available;
	}

	public bool HaveResearchedShipTechnology()
	{
		return this.researchedTechnologies.Contains(DepartmentOfScience.ShipTechnologyName);
	}

	/// <summary>
	/// Unlocks a technology: researched, it requires its prerequisites; given by another empire
	/// (ignorePrerequisites), it does not. A technology is researched once.
	/// </summary>
	public bool UnlockTechnology(global::ConstructibleElement technology, bool ignorePrerequisites = false)
	{
		if (this.researchedTechnologies.Contains(technology.Name) || (!ignorePrerequisites && !DepartmentOfTheTreasury.CheckConstructiblePrerequisites(base.Empire, technology, ConstructionFlags.Technology)))
		{
			return false;
		}
		this.researchedTechnologies.Add(technology.Name);
		this.research.SimulationObject.Tags.AddTag(technology.Name);
		foreach (SimulationDescriptor descriptor in technology.Descriptors)
		{
			this.research.AddDescriptor(descriptor, false);
		}
		base.Empire.Refresh(false);
		if (this.TechnologyUnlocked != null)
		{
			this.TechnologyUnlocked(this, new ConstructibleElementEventArgs(technology));
		}
		return true;
	}

	public override void ReadXml(XmlReader reader)
	{
		base.ReadXml(reader);
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(true);
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("ResearchedTechnologies");
		for (int index = 0; index < count; index++)
		{
			DepartmentOfScience.ConstructibleElement technology;
			if (database.TryGetValue(reader.ReadElementString("TechnologyName"), out technology))
			{
				this.UnlockTechnology(technology, true);
			}
		}
		reader.ReadEndElement("ResearchedTechnologies");
	}

	public override void WriteXml(XmlWriter writer)
	{
		base.WriteXml(writer);
		writer.WriteStartElement("ResearchedTechnologies");
		writer.WriteAttributeString<int>("Count", this.researchedTechnologies.Count);
		foreach (StaticString technologyName in this.researchedTechnologies)
		{
			writer.WriteElementString("TechnologyName", technologyName);
		}
		writer.WriteEndElement();
	}

	protected override IEnumerator OnInitialize()
	{
		yield return base.OnInitialize();
		this.research = new SimulationObjectWrapper("Research");
		if (base.SimulationDescriptorDatabase != null)
		{
			this.research.AddDescriptor(base.SimulationDescriptorDatabase.GetValue(DepartmentOfScience.ClassResearch), true);
		}
		base.Empire.AddChild(this.research);
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		TechnologyEraDefinition firstEra = (database == null) ? null : database.OfType<TechnologyEraDefinition>().OrderBy((TechnologyEraDefinition era) => era.TechnologyEraNumber).FirstOrDefault();
		if (firstEra != null)
		{
			this.UnlockTechnology(firstEra, true);
		}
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
