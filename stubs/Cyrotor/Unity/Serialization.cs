// Framework replacement: Cyrotor.Unity.Serialization's service, which gives the XML serializers
// of the game's data types.
namespace Cyrotor.Unity.Serialization
{
    using System;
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
}
