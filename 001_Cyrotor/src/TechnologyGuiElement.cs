/*
 * Describes a technology GUI entry for XML serialization, adding an era reference element and X
 * and Y attributes.
 */
using Cyrotor;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Xml;
using System.Xml;
using System.Xml.Serialization;

public class TechnologyGuiElement : GuiElement
{
	[XmlElement("TechnologyEraReference")]
	public XmlNamedReference TechnologyEraReference
	{
		get;
		set;
	}

	[XmlAttribute]
	public float X
	{
		get;
		set;
	}

	[XmlAttribute]
	public float Y
	{
		get;
		set;
	}
}
