using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// A resource, read from the resource database: where its stocks are kept.
/// </summary>
public class ResourceDefinition : IDatatableElement
{
	/// <summary>
	/// The kinds of resources.
	/// </summary>
	public enum Type
	{
		Common,
		Strategic,
		Luxury,
	}

	[XmlAttribute("Type")]
	public ResourceDefinition.Type ResourceType { get; set; }

	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlElement("ResourceLocationDefinition")]
	public ResourceLocationDefinition[] ResourceLocationDefinitions { get; set; }

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}
}
