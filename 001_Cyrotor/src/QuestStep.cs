using System.Xml.Serialization;
using Cyrotor;

/// <summary>
/// A step of a quest's definition: what its progression must reach.
/// </summary>
public class QuestStep
{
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

	[XmlElement]
	public QuestStepProgressionRange ProgressionRange { get; set; }
}
