using System.Xml.Serialization;

/// <summary>
/// A construction that generates boosters: the booster it makes.
/// </summary>
public class BoosterGeneratorDefinition : ConstructibleElement
{
	[XmlAttribute("BoosterDefinitionName")]
	public string BoosterDefinitionName { get; set; }
}
