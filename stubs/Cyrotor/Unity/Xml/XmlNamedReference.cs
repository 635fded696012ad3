// Framework replacement: Cyrotor.Unity.Xml.XmlNamedReference, a reference by name from one
// database element to another.
namespace Cyrotor.Unity.Xml
{
    using System.Xml.Serialization;

    /// <summary>
    /// Names another element; it stands for that name where a name is expected.
    /// </summary>
    public class XmlNamedReference
    {
        [XmlAttribute("Name")]
        public string XmlSerializableName { get; set; }

        [XmlIgnore]
        public StaticString Name
        {
            get
            {
                return this.XmlSerializableName;
            }
        }

        public static implicit operator StaticString(XmlNamedReference reference)
        {
            return reference == null ? null : reference.Name;
        }

        public static explicit operator string(XmlNamedReference reference)
        {
            return reference == null ? null : reference.XmlSerializableName;
        }

        public override string ToString()
        {
            return this.XmlSerializableName;
        }
    }
}
