/*
 * Holds one rule read from XML that pairs a name with an integer Value. The name is kept as a
 * StaticString and is converted to and from a plain string attribute.
 */
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

public class KaijuAttractivenessRule : IDatatableElement
{
    [XmlIgnore]
    public StaticString Name { get; private set; }

    [XmlAttribute("Name")]
    public string XmlSerializableName
    {
        get
        {
            return this.Name.ToString();
        }
        private set
        {
            this.Name = new StaticString(value);
        }
    }

    [XmlAttribute]
    public int Value { get; private set; }
    
}
