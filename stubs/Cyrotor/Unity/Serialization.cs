// Framework replacement: Cyrotor.Unity.Serialization's service, which gives the XML serializers
// of the game's data types, and the scene's manager that serves it.
namespace Cyrotor.Unity.Serialization
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Gives XML serializers.
    /// </summary>
    public interface ISerializationService : IService
    {
        /// <summary>
        /// Gets a serializer of a type that also knows the given derived types.
        /// </summary>
        XmlSerializer GetXmlSerializer<T>(Type[] extraTypes);
    }

    /// <summary>
    /// The serialization manager of the scene: it builds a type's serializer once, reading the
    /// type as its database does (what cannot be set is worked out, not read).
    /// </summary>
    public class SerializationManager : Manager, ISerializationService
    {
        private readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            Services.AddService<ISerializationService>(this);
        }

        public XmlSerializer GetXmlSerializer<T>(Type[] extraTypes)
        {
            extraTypes = extraTypes ?? new Type[0];
            string key = string.Join(";", new[] { typeof(T) }.Concat(extraTypes).Select(type => type.FullName));
            XmlSerializer serializer;
            if (!this.serializers.TryGetValue(key, out serializer))
            {
                XmlAttributeOverrides overrides = Databases.IgnoreReadOnlyProperties(typeof(T));
                serializer = new XmlSerializer(typeof(T), overrides, extraTypes, new XmlRootAttribute(typeof(T).Name), null);
                this.serializers.Add(key, serializer);
            }

            return serializer;
        }
    }
}
