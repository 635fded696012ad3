// Framework replacement: Cyrotor.Registry, the application's settings read from an XML file: a
// value's path names the elements down to it ("AI/BuyoutBoundaries/AIMaxTurnGain").
namespace Cyrotor
{
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Cyrotor.Xml;

    /// <summary>
    /// Settings by path.
    /// </summary>
    public class Registry
    {
        private readonly XElement root;

        public Registry(XElement root)
        {
            this.root = root;
        }

        /// <summary>
        /// Reads the registry file; a missing file gives an empty registry.
        /// </summary>
        public static Registry Load(string path)
        {
            return new Registry(File.Exists(path) ? XDocument.Load(path).Root : new XElement("Registry"));
        }

        public string GetValue(string path)
        {
            return this.GetValue<string>(path);
        }

        public T GetValue<T>(string path)
        {
            return this.GetValue<T>(path, default(T));
        }

        /// <summary>
        /// Gets the value at the path, or the default when the registry holds none.
        /// </summary>
        public T GetValue<T>(string path, T defaultValue)
        {
            XElement element = this.root;
            foreach (string name in path.Split('/'))
            {
                element = element == null ? null : element.Element(name);
            }

            return element == null ? defaultValue : XmlValue.Parse<T>(element.Value.Trim());
        }
    }
}
