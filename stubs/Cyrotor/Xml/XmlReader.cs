// Framework replacement: Cyrotor.Xml.XmlReader, a reader of game XML over System.Xml's reader,
// with typed attributes and elements and the elements of IXmlSerializable objects.
namespace Cyrotor.Xml
{
    using System;

    using Cyrotor.Xml.Serialization;

    /// <summary>
    /// Reads game XML; attribute reads apply to the element the reader stands on.
    /// </summary>
    public class XmlReader
    {
        public XmlReader(System.Xml.XmlReader reader)
        {
            this.Reader = reader;
        }

        public System.Xml.XmlReader Reader { get; private set; }

        public string GetAttribute(string name)
        {
            this.Reader.MoveToContent();
            return this.Reader.GetAttribute(name);
        }

        public T GetAttribute<T>(string name)
        {
            return this.GetAttribute<T>(name, default(T));
        }

        /// <summary>
        /// Gets an attribute of the current element, or the default when it is missing.
        /// </summary>
        public T GetAttribute<T>(string name, T defaultValue)
        {
            string text = this.GetAttribute(name);
            return text == null ? defaultValue : XmlValue.Parse<T>(text);
        }

        public int ReadVersionAttribute()
        {
            return this.GetAttribute<int>("Version", 0);
        }

        public bool IsStartElement(string name)
        {
            return this.Reader.IsStartElement(name);
        }

        public void ReadStartElement()
        {
            this.Reader.MoveToContent();
            this.Reader.ReadStartElement();
        }

        public void ReadStartElement(string name)
        {
            this.Reader.MoveToContent();
            this.Reader.ReadStartElement(name);
        }

        /// <summary>
        /// Reads the end of the current element; an element that was empty has none.
        /// </summary>
        public void ReadEndElement()
        {
            this.Reader.MoveToContent();
            if (this.Reader.NodeType == System.Xml.XmlNodeType.EndElement)
            {
                this.Reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Reads the end of the named element; an element that was empty has none.
        /// </summary>
        public void ReadEndElement(string name)
        {
            this.Reader.MoveToContent();
            if (this.Reader.NodeType == System.Xml.XmlNodeType.EndElement && this.Reader.LocalName == name)
            {
                this.Reader.ReadEndElement();
            }
        }

        public void Skip()
        {
            this.Reader.MoveToContent();
            this.Reader.Skip();
        }

        public void Skip(string name)
        {
            this.Reader.MoveToContent();
            if (this.Reader.IsStartElement(name))
            {
                this.Reader.Skip();
            }
        }

        public string ReadElementString(string name)
        {
            this.Reader.MoveToContent();
            return this.Reader.ReadElementContentAsString(name, string.Empty);
        }

        public T ReadElementString<T>(string name)
        {
            return XmlValue.Parse<T>(this.ReadElementString(name));
        }

        public T ReadElementSerializable<T>() where T : IXmlSerializable, new()
        {
            IXmlSerializable value = new T();
            this.ReadElementSerializable(ref value);
            return (T)value;
        }

        public T ReadElementSerializable<T>(string name) where T : IXmlSerializable, new()
        {
            this.Reader.MoveToContent();
            if (!this.Reader.IsStartElement(name))
            {
                return default(T);
            }

            return this.ReadElementSerializable<T>();
        }

        /// <summary>
        /// Lets the object read the element it stands on, then reads the element's end.
        /// </summary>
        public void ReadElementSerializable<T>(ref T value) where T : IXmlSerializable
        {
            this.Reader.MoveToContent();
            int depth = this.Reader.Depth;
            value.ReadXml(this);
            this.Reader.MoveToContent();
            if (this.Reader.NodeType == System.Xml.XmlNodeType.EndElement && this.Reader.Depth == depth)
            {
                this.Reader.ReadEndElement();
            }
        }
    }
}
