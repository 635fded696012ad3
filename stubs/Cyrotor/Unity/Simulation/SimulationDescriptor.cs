// Framework replacement: the simulation's descriptors, read from a database: each gives the
// properties it brings, with their base values, and the modifiers it applies.
namespace Cyrotor.Unity.Simulation
{
    using System.Xml.Serialization;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// A named set of properties and modifiers; an object that holds it is tagged with its name.
    /// </summary>
    public class SimulationDescriptor : IDatatableElement
    {
        [XmlAttribute("Name")]
        public string XmlSerializableName { get; set; }

        /// <summary>
        /// Gets the kind of the descriptor; an object holds one descriptor of a kind through
        /// SwapDescriptor.
        /// </summary>
        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlElement("SimulationPropertyDescriptor")]
        public SimulationPropertyDescriptor[] SimulationPropertyDescriptors { get; set; }

        [XmlElement("SimulationModifierDescriptor")]
        public SimulationModifierDescriptor[] SimulationModifierDescriptors { get; set; }

        [XmlIgnore]
        public StaticString Name
        {
            get
            {
                return this.XmlSerializableName;
            }
        }

        public override string ToString()
        {
            return this.XmlSerializableName;
        }
    }

    /// <summary>
    /// A property that a descriptor brings, with its base value.
    /// </summary>
    public class SimulationPropertyDescriptor
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("BaseValue")]
        public float BaseValue { get; set; }

        /// <summary>
        /// Gets how the property's value takes in the values of the object's children.
        /// </summary>
        [XmlAttribute("Composition")]
        public SimulationPropertyComposition Composition { get; set; }
    }

    /// <summary>
    /// How a property's values add up in the simulation tree.
    /// </summary>
    public enum SimulationPropertyComposition
    {
        None,

        /// <summary>The children's values are added to the object's own.</summary>
        Sum,

        /// <summary>The largest of the children's values, when a child holds the property.</summary>
        Maximum,

        /// <summary>The smallest of the children's values, when a child holds the property.</summary>
        Minimum,
    }

    /// <summary>
    /// A descriptor named by a constructible.
    /// </summary>
    public class SimulationDescriptorReference : Cyrotor.Unity.Xml.XmlNamedReference
    {
    }

    /// <summary>
    /// How a modifier changes its target's value.
    /// </summary>
    public enum SimulationModifierOperation
    {
        Addition,
        Multiplication,
        Force,
    }

    /// <summary>
    /// Changes a property: of the object holding the descriptor, or, with a path, of each of its
    /// descendants tagged with the path's name. The value is a formula, worked out on the target.
    /// </summary>
    public class SimulationModifierDescriptor
    {
        [XmlAttribute("TargetProperty")]
        public string TargetPropertyName { get; set; }

        [XmlAttribute("Operation")]
        public SimulationModifierOperation Operation { get; set; }

        [XmlAttribute("Value")]
        public string Value { get; set; }

        [XmlAttribute("Path")]
        public string Path { get; set; }
    }

    /// <summary>
    /// A property's base value and its value once modified.
    /// </summary>
    public class SimulationProperty
    {
        public SimulationProperty(StaticString name, float baseValue, SimulationPropertyDescriptor propertyDescriptor = null)
        {
            this.Name = name;
            this.BaseValue = baseValue;
            this.Value = baseValue;
            this.PropertyDescriptor = propertyDescriptor;
        }

        public StaticString Name { get; private set; }

        /// <summary>
        /// Gets the descriptor's declaration of the property, or null when the property was only
        /// given a base value.
        /// </summary>
        public SimulationPropertyDescriptor PropertyDescriptor { get; private set; }

        public float BaseValue { get; internal set; }

        public float Value { get; internal set; }
    }
}
