namespace Cyrotor.Unity.Steam
{
    using System;
    using System.IO;

    using Cyrotor.Unity.Messaging;

    /// <summary>
    /// One piece of a message sent in chunks.
    /// </summary>
    public class ChunkDataMessage : Message
    {
        /// <summary>
        /// The message id of a chunk, a built-in message.
        /// </summary>
        public const short MessageID = 32002;

        public ChunkDataMessage() : this(0)
        {
        }

        public ChunkDataMessage(int size) : base(ChunkDataMessage.MessageID)
        {
            this.Guid = Guid.NewGuid();
            this.Binary = new byte[size];
        }

        /// <summary>
        /// Gets the id by which the chunk header names this chunk.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// Gets this chunk's part of the packed message.
        /// </summary>
        public byte[] Binary { get; private set; }

        public override string ToString()
        {
            return string.Format("ChunkData {0} ({1} bytes)", this.Guid, this.Binary.Length);
        }

        protected override void Pack(BinaryWriter writer)
        {
            writer.Write(this.Guid.ToByteArray());
            writer.Write(this.Binary.Length);
            writer.Write(this.Binary);
        }

        protected override void Unpack(BinaryReader reader)
        {
            this.Guid = new Guid(reader.ReadBytes(16));
            this.Binary = reader.ReadBytes(reader.ReadInt32());
        }
    }
}
