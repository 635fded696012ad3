using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Xml;

/// <summary>
/// An effect on the world's tiles, read from a database: the descriptors it brings.
/// </summary>
public class WorldEffectDefinition : IDatatableElement
{
	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlElement("SimulationDescriptorReference")]
	public XmlNamedReference[] SimulationDescriptorReferences { get; set; }

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}
}
