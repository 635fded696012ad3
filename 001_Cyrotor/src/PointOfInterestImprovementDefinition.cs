/*
 * Defines a point of interest improvement that is built as a constructible element from XML. The
 * constructor fixes its category and class, and its template name is kept as a StaticString that
 * is carried in XML through a string twin property.
 */
using Cyrotor.Unity.Xml;
using System.Xml.Serialization;
using Cyrotor;

[PointOfInterestImprovementWorldPlacementCursor]
public class PointOfInterestImprovementDefinition : DepartmentOfIndustry.ConstructibleElement
{
    public static readonly string ReadOnlyCategory = "PointOfInterestImprovement";

    public static readonly string ReadOnlyDefaultClass = "ClassPointOfInterest";

    public PointOfInterestImprovementDefinition()
    {
        this.Category = ReadOnlyCategory;
        this.DefaultClass = ReadOnlyDefaultClass;
    }

    [XmlIgnore]
    public StaticString PointOfInterestTemplateName { get; set; }

    /// <summary>
    /// Both accessors convert between string and the StaticString property, which is itself
    /// XML-ignored.
    /// </summary>
    [XmlElement("PointOfInterestTemplateName")]
    public string XmlSerializablePointOfInterestTemplateName
    {
        get
        {
            return this.PointOfInterestTemplateName;
        }

        set
        {
            this.PointOfInterestTemplateName = value;
        }
    }
}
