using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// A quest as the database describes it: its category, its steps, and for a global quest who
/// wins it.
/// </summary>
public class QuestDefinition : IDatatableElement
{
	/// <summary>
	/// The variable of a global quest that holds the index of the empire that won it.
	/// </summary>
	public static readonly StaticString WinnerVariableName = new StaticString("$Winner");

	[XmlAttribute("Name")]
	public string XmlSerializableName
	{
		get
		{
			return this.Name;
		}
		set
		{
			this.Name = value;
		}
	}

	[XmlIgnore]
	public StaticString Name { get; set; }

	[XmlAttribute]
	public string Category { get; set; }

	[XmlAttribute]
	public bool IsGlobal { get; set; }

	[XmlAttribute]
	public GlobalQuestWinner GlobalWinner { get; set; }

	[XmlElement("Step")]
	public QuestStep[] Steps { get; set; }
}
