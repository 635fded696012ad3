/*
 * A GUI element with X and Y read from XML attributes.
 */
using System.Xml.Serialization;
using Cyrotor.Unity.Gui;
public class KaijuGuiElement : GuiElement
{
	[XmlAttribute]
	public float X { get; set; }

	[XmlAttribute]
	public float Y { get; set; }
}
