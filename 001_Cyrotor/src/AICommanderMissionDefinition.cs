using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// A mission that commanders may take on, read from the database: the category of commander it
/// is for, its tags (a commander looks its missions up by tags), and the type of the mission.
/// </summary>
public class AICommanderMissionDefinition : IDatatableElement
{
	public enum AICommanderCategory
	{
		None,
		Regroup,
		Solitary,
		KaijuAdquisition
	}

	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlAttribute]
	public AICommanderMissionDefinition.AICommanderCategory Category { get; set; }

	[XmlAttribute]
	public string Type { get; set; }

	[XmlAttribute("Tags")]
	public string XmlSerializableTags { get; set; }

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}

	/// <summary>
	/// Tells whether the definition holds each of the tags.
	/// </summary>
	public bool Match(Tags tags)
	{
		Tags own = Tags.Parse(this.XmlSerializableTags);
		foreach (StaticString tag in tags)
		{
			if (!own.Contains(tag))
			{
				return false;
			}
		}
		return true;
	}
}
