using System.Xml.Serialization;
using Cyrotor.Unity.Framework;

/// <summary>
/// The definition of a terraform device, an element of its database.
/// </summary>
public class TerraformDeviceDefinition : IDatatableElement
{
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
}
