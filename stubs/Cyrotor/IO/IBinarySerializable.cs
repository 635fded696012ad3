// Framework replacement: Cyrotor.IO, binary serialization of game data.
namespace Cyrotor.IO
{
    using System.IO;

    /// <summary>
    /// Writes itself to and reads itself from a binary stream.
    /// </summary>
    public interface IBinarySerializable
    {
        void Serialize(BinaryWriter writer);

        void Deserialize(BinaryReader reader);
    }
}
