using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;

/// <summary>
/// Something an empire can build, research or do, read from a database: its costs, its
/// prerequisites and the descriptors it brings.
/// </summary>
public class ConstructibleElement : IDatatableElement, ICategoryProvider
{
	public ConstructibleElement()
	{
		this.Category = StaticString.Empty;
		this.SubCategory = StaticString.Empty;
	}

	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}

	[XmlIgnore]
	public virtual StaticString Category { get; protected set; }

	[XmlIgnore]
	public virtual StaticString SubCategory { get; protected set; }

	[XmlIgnore]
	public virtual StaticString CostReductionCategory
	{
		get
		{
			return this.Category;
		}
	}

	[XmlIgnore]
	public StaticString DefaultClass { get; protected set; }

	[XmlIgnore]
	public StaticString TooltipClass { get; protected set; }

	[XmlIgnore]
	public IConstructionCost[] Costs { get; set; }

	/// <summary>
	/// Gets or sets the costs as a database writes them: a &lt;Cost ResourceName&gt; each, its
	/// amount a formula. Where the database gives none, the element keeps the costs it was made
	/// with (a garrison action, an empty list).
	/// </summary>
	[XmlElement("Cost")]
	public CustomConstructionCost[] XmlSerializableCosts
	{
		get
		{
			return (this.Costs == null) ? null : this.Costs.OfType<CustomConstructionCost>().ToArray();
		}
		set
		{
			this.Costs = value ?? this.Costs;
		}
	}

	[XmlElement("TechnologyPrerequisite", typeof(TechnologyPrerequisite))]
	public Prerequisite[] Prerequisites { get; set; }

	[XmlElement("SimulationDescriptorReference")]
	public SimulationDescriptorReference[] SimulationDescriptorReferences { get; set; }

	/// <summary>
	/// Gets the descriptors that the references name, from the descriptor database.
	/// </summary>
	[XmlIgnore]
	public SimulationDescriptor[] Descriptors
	{
		get
		{
			IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(false);
			if (database == null || this.SimulationDescriptorReferences == null)
			{
				return new SimulationDescriptor[0];
			}
			return this.SimulationDescriptorReferences.Select((SimulationDescriptorReference reference) => database.GetValue(reference.Name)).Where((SimulationDescriptor descriptor) => descriptor != null).ToArray();
		}
	}

	/// <summary>
	/// The elements of the constructible databases that require this one as a technology.
	/// </summary>
	public List<ConstructibleElement> GetUnlocksByTechnology()
	{
		List<ConstructibleElement> unlocks = new List<ConstructibleElement>();
		IDatabase<ConstructibleElement> database = Databases.GetDatabase<ConstructibleElement>(false);
		if (database != null)
		{
			unlocks.AddRange(database.Where((ConstructibleElement element) => element.Prerequisites != null && element.Prerequisites.OfType<TechnologyPrerequisite>().Any((TechnologyPrerequisite prerequisite) => !prerequisite.Inverted && prerequisite.SimulationDescriptorReference == this.Name)));
		}
		return unlocks;
	}

	public override string ToString()
	{
		return this.XmlSerializableName;
	}
}
