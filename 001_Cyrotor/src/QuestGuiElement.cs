using System.Xml.Serialization;
using Cyrotor.Unity.Gui;

/// <summary>
/// How the GUI shows a quest: besides its title and description, the text of its outcome.
/// </summary>
public class QuestGuiElement : GuiElement
{
	[XmlElement]
	public string Outcome { get; set; }
}
