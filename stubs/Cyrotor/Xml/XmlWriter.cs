// Framework replacement: Cyrotor.Xml.XmlWriter, a writer of game XML over System.Xml's writer,
// with typed attributes and elements and the elements of IXmlSerializable objects.
namespace Cyrotor.Xml
{
    using Cyrotor.Xml.Serialization;

    /// <summary>
    /// Writes game XML.
    /// </summary>
    public class XmlWriter
    {
        public XmlWriter(System.Xml.XmlWriter writer)
        {
            this.Writer = writer;
        }

        public System.Xml.XmlWriter Writer { get; private set; }

        public int WriteVersionAttribute(int version)
        {
            this.WriteAttributeString<int>("Version", version);
            return version;
        }

        public void WriteAttributeString(string name, string value)
        {
            this.Writer.WriteAttributeString(name, value);
        }

        public void WriteAttributeString<T>(string name, T value)
        {
            this.Writer.WriteAttributeString(name, XmlValue.Format(value));
        }

        public void WriteStartElement(string name)
        {
            this.Writer.WriteStartElement(name);
        }

        public void WriteEndElement()
        {
            this.Writer.WriteEndElement();
        }

        public void WriteElementString(string name, string value)
        {
            this.Writer.WriteElementString(name, value);
        }

        public void WriteElementString<T>(string name, T value)
        {
            this.Writer.WriteElementString(name, XmlValue.Format(value));
        }

        /// <summary>
        /// Writes the object in an element named after its type.
        /// </summary>
        public void WriteElementSerializable<T>(ref T value) where T : IXmlSerializable
        {
            this.WriteElementSerializable(value.GetType().Name, ref value);
        }

        public void WriteElementSerializable<T>(string name, ref T value) where T : IXmlSerializable
        {
            this.Writer.WriteStartElement(name);
            if (value != null)
            {
                value.WriteXml(this);
            }

            this.Writer.WriteEndElement();
        }
    }
}
