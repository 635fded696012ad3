// Framework replacement: Cyrotor.Unity.Messaging.Message, a network message: its id in the
// first two bytes, in network byte order, then its own fields.
namespace Cyrotor.Unity.Messaging
{
    using System.IO;
    using System.Net;

    /// <summary>
    /// Base of network messages; a message class writes and reads its fields.
    /// </summary>
    public abstract class Message
    {
        protected Message(short id)
        {
            this.ID = id;
        }

        public short ID { get; private set; }

        public byte[] Pack()
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(IPAddress.HostToNetworkOrder(this.ID));
                this.Pack(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads the message's fields from a packed message; bytes past them are left unread.
        /// </summary>
        public void Unpack(byte[] bytes)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
            {
                reader.ReadInt16();
                this.Unpack(reader);
            }
        }

        protected virtual void Pack(BinaryWriter writer)
        {
        }

        protected virtual void Unpack(BinaryReader reader)
        {
        }
    }
}
