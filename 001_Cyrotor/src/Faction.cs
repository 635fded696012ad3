using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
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

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}
}
