// Framework replacement: Cyrotor.Xml.XmlWriter, a writer of game XML over System.Xml's writer,
// with typed attributes and elements and the elements of IXmlSerializable objects. A class and
// its base may each write the version of the element they share: it is written once, with the
// version asked last (the base's), when the element's content begins or the element ends.
namespace Cyrotor.Xml
{
    using Cyrotor.Xml.Serialization;

    /// <summary>
    /// Writes game XML.
    /// </summary>
    public class XmlWriter
    {
        private readonly System.Xml.XmlWriter writer;

        private int? version;

        public XmlWriter(System.Xml.XmlWriter writer)
        {
            this.writer = writer;
        }

        /// <summary>
        /// Gets the underlying writer, for content written directly.
        /// </summary>
        public System.Xml.XmlWriter Writer
        {
            get
            {
                this.WritePendingVersion();
                return this.writer;
            }
        }

        public int WriteVersionAttribute(int version)
        {
            this.version = version;
            return version;
        }

        public void WriteAttributeString(string name, string value)
        {
            this.writer.WriteAttributeString(name, value);
        }

        public void WriteAttributeString<T>(string name, T value)
        {
            this.writer.WriteAttributeString(name, XmlValue.Format(value));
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

        private void WritePendingVersion()
        {
            if (this.version != null)
            {
                this.writer.WriteAttributeString("Version", XmlValue.Format(this.version.Value));
                this.version = null;
            }
        }
    }
}
