using System.Xml.Serialization;

/// <summary>
/// The design of a unique unit, such as a hero.
/// </summary>
public class UnitProfile : UnitDesign
{
	[XmlAttribute]
	public bool IsHero { get; set; }
}
