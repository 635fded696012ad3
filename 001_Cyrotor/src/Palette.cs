using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// A palette of empire colours, an element of the Palette database; the options list the palettes
/// by name.
/// </summary>
public class Palette : IDatatableElement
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
