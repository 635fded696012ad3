using System.Linq;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.Xml;

/// <summary>
/// An effect on the world's tiles, read from a database: the descriptors it brings, how far it
/// reaches, and the prerequisites an empire meets for it to apply.
/// </summary>
public class WorldEffectDefinition : IDatatableElement
{
	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlElement("SimulationDescriptorReference")]
	public XmlNamedReference[] SimulationDescriptorReferences { get; set; }

	[XmlAttribute("Range")]
	public int Range { get; set; }

	[XmlElement("TechnologyPrerequisite", typeof(TechnologyPrerequisite))]
	public Prerequisite[] Prerequisites { get; set; }

	public bool CheckPrerequisites(Empire empire)
	{
		return this.Prerequisites == null || this.Prerequisites.All((Prerequisite prerequisite) => prerequisite.Check(empire.SimulationObject));
	}

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}
}
