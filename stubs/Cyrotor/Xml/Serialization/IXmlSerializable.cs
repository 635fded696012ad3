// Framework replacement: Cyrotor.Xml.Serialization, objects that read and write their own XML.
namespace Cyrotor.Xml.Serialization
{
    /// <summary>
    /// Reads its element's attributes and content, and writes them.
    /// </summary>
    public interface IXmlSerializable
    {
        void ReadXml(XmlReader reader);

        void WriteXml(XmlWriter writer);
    }
}
