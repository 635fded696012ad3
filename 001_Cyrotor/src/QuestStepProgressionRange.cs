using System.Xml.Serialization;

/// <summary>
/// The progression that a quest's step must reach.
/// </summary>
public class QuestStepProgressionRange
{
	[XmlAttribute]
	public float EndValue { get; set; }
}
