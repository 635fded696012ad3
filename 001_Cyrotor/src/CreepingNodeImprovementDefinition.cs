/*
 * Defines a creeping node improvement that is built as a constructible element and filled from
 * XML. The constructor sets the category and class names and default AI preferences. Each
 * StaticString name has a string twin property that carries the XML element, while the
 * StaticString itself is XML-ignored. GetUpkeepDescriptor scans the inherited descriptors for the
 * one that modifies "CreepingNodesUpkeep" and caches it.
 */
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Xml;
using System;
using Cyrotor;
using System.Xml.Serialization;

public class CreepingNodeImprovementDefinition : ConstructibleElement
{
    public static readonly string ReadOnlyCategory = "CreepingNodeImprovement";

    public static readonly string ReadOnlyDefaultClass = "ClassPointOfInterest";

    public static readonly string ReadOnlyDefaultTooltipClass = "CreepingNodeConstructible";

    /// <summary>
    /// Cache for GetUpkeepDescriptor; stays null until a matching descriptor is found.
    /// </summary>
    private SimulationDescriptor upkeepDescriptor;

    public CreepingNodeImprovementDefinition()
    {
        // Range defaults to 0 unless the XML sets it.
        this.FIDSIExtractionRange = 0;
        this.Category = ReadOnlyCategory;
        this.DefaultClass = ReadOnlyDefaultClass;
        this.TooltipClass = ReadOnlyDefaultTooltipClass;
        this.AIPreferences = new CreepingNodeImprovementDefinition.AIScoringPreferences();
    }

    [XmlElement(ElementName = "AIPreferences", Type = typeof(CreepingNodeImprovementDefinition.AIScoringPreferences))]
    public CreepingNodeImprovementDefinition.AIScoringPreferences AIPreferences { get; private set; }

    [XmlIgnore]
    public StaticString PointOfInterestTemplateName { get; set; }

    /// <summary>
    /// XML face of PointOfInterestTemplateName: both accessors convert between string and
    /// StaticString, so the value lives in one place.
    /// </summary>
    [XmlElement("PointOfInterestTemplateName")]
    public string XmlSerializablePointOfInterestTemplateName
    {
        get
        {
            return PointOfInterestTemplateName;
        }

        set
        {
            PointOfInterestTemplateName = value;
        }
    }

    [XmlIgnore]
    public StaticString NextUpgradeName { get; set; }

    /// <summary>
    /// Same string bridge for NextUpgradeName.
    /// </summary>
    [XmlElement("NextUpgradeName")]
    public string XmlSerializableNextUpgradeName
    {
        get
        {
            return NextUpgradeName;
        }

        set
        {
            NextUpgradeName = value;
        }
    }

    [XmlIgnore]
    public StaticString BaseCostPropertyName { get; set; }

    /// <summary>
    /// Same string bridge for BaseCostPropertyName.
    /// </summary>
    [XmlElement("BaseCostPropertyName")]
    public string XmlSerializableBaseCostPropertyName
    {
        get
        {
            return BaseCostPropertyName;
        }

        set
        {
            BaseCostPropertyName = value;
        }
    }

    [XmlElement(Type = typeof(XmlNamedReference), ElementName = "VillageInfectionDescriptor")]
    public XmlNamedReference VillageInfectionDescriptor { get; set; }

    [XmlElement(Type = typeof(XmlNamedReference), ElementName = "ConstructionCostDescriptor")]
    public XmlNamedReference ConstructionCostDescriptor { get; set; }

    [XmlElement]
    public int ConstructionTurns { get; set; }

    [XmlElement]
    public int FIDSIExtractionRange { get; set; }

    [XmlElement]
    public float GrowthPerTurn { get; set; }

    [XmlElement]
    public StaticString MappingName { get; set; }

    /// <summary>
    /// The element is read as a CustomConstructionCost but exposed only through the
    /// IConstructionCost interface.
    /// </summary>
    [XmlElement(Type = typeof(CustomConstructionCost), ElementName = "BuyoutCost")]
    public IConstructionCost BuyoutCost { get; set; }

    /// <summary>
    /// Returns the first descriptor, in array order, that has any modifier targeting
    /// "CreepingNodesUpkeep", or null. A match is cached, so later calls skip the scan. While no
    /// match exists, each call scans again.
    /// </summary>
    public SimulationDescriptor GetUpkeepDescriptor()
    {
        if (upkeepDescriptor == null && base.Descriptors != null)
        {
            for (int i = 0; i < base.Descriptors.Length; i++)
            {
                SimulationModifierDescriptor[] simulationModifierDescriptors = base.Descriptors[i].SimulationModifierDescriptors;
                // Descriptors with a null or empty modifier array cannot match and are skipped.
                if (simulationModifierDescriptors != null && simulationModifierDescriptors.Length > 0)
                {
                    // Array.Find returns the first matching modifier or null. Only its presence
                    // matters, not which one it is.
                    SimulationModifierDescriptor simulationModifierDescriptor = Array.Find(simulationModifierDescriptors, (SimulationModifierDescriptor modifier) => modifier.TargetPropertyName == "CreepingNodesUpkeep");
                    if (simulationModifierDescriptor != null)
                    {
                        // The whole descriptor is kept, not the modifier. The break keeps the
                        // earliest match.
                        upkeepDescriptor = base.Descriptors[i];
                        break;
                    }
                }
            }
        }
        return upkeepDescriptor;
    }

    public class AIScoringPreferences
    {
        public AIScoringPreferences()
        {
            // 1 unless the XML gives another value.
            this.ScoringByDistanceMultiplier = 1f;
        }

        [XmlElement(ElementName = "ScoringByDistanceMultiplier", Type = typeof(float))]
        public float ScoringByDistanceMultiplier { get; set; }
    }
}
