/*
 * Sets the category of a technology era to a fixed value and reads the era's number from an XML
 * attribute.
 */
using System.Xml.Serialization;

public class TechnologyEraDefinition : DepartmentOfScience.ConstructibleElement
{
	public static readonly Cyrotor.StaticString ReadOnlyCategory = "TechnologyEra";
		
	[XmlAttribute("TechnologyEraNumber")]
	public int TechnologyEraNumber { get; set; }

	public TechnologyEraDefinition()
	{
		this.Category = ReadOnlyCategory;
	}
}
