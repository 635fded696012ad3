using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Xml;

/// <summary>
/// A playable people, read from the faction database: its affinity, and the descriptor that maps
/// the affinity onto what the empire builds.
/// </summary>
public class Faction : IDatatableElement
{
	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlAttribute("LocalizedName")]
	public string LocalizedName { get; set; }

	[XmlElement]
	public XmlNamedReference Affinity { get; set; }

	[XmlElement]
	public XmlNamedReference AffinityMapping { get; set; }

	/// <summary>
	/// The descriptors that an empire of this faction holds (its traits).
	/// </summary>
	[XmlElement("Descriptor")]
	public XmlNamedReference[] Descriptors { get; set; }

	/// <summary>
	/// The descriptors that an empire which integrates the faction gains.
	/// </summary>
	[XmlElement("IntegrationDescriptor")]
	public XmlNamedReference[] IntegrationDescriptors { get; set; }

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}

	public IEnumerable<SimulationDescriptor> GetIntegrationDescriptors()
	{
		IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(true);
		return (this.IntegrationDescriptors ?? new XmlNamedReference[0]).Select((XmlNamedReference reference) => database.GetValue(reference.Name)).Where((SimulationDescriptor descriptor) => descriptor != null);
	}
}
