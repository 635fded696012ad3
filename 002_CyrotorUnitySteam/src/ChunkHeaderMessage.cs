namespace Cyrotor.Unity.Steam
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Cyrotor.Unity.Messaging;

    /// <summary>
    /// Announces a message sent in chunks: its type, its packed length and its chunks, in order.
    /// </summary>
    public class ChunkHeaderMessage : Message
    {
        /// <summary>
        /// The message id of the chunk header, a built-in message.
        /// </summary>
        public const short MessageID = 32001;

        public ChunkHeaderMessage() : base(ChunkHeaderMessage.MessageID)
        {
            this.ChunkGuids = new List<Guid>();
        }

        public ChunkHeaderMessage(short innerMessageType, int length) : this()
        {
            this.InnerMessageType = innerMessageType;
            this.Length = length;
        }

        /// <summary>
        /// Gets the id of the message that was cut into chunks.
        /// </summary>
        public short InnerMessageType { get; private set; }

        /// <summary>
        /// Gets the length of the packed message.
        /// </summary>
        public int Length { get; private set; }

        /// <summary>
        /// Gets the chunks' ids, in the order of their data.
        /// </summary>
        public List<Guid> ChunkGuids { get; private set; }

        public override string ToString()
        {
            return string.Format("ChunkHeader (message {0}, {1} bytes, {2} chunks)", this.InnerMessageType, this.Length, this.ChunkGuids.Count);
        }

        protected override void Pack(BinaryWriter writer)
        {
            writer.Write(this.InnerMessageType);
            writer.Write(this.Length);
            writer.Write(this.ChunkGuids.Count);
            foreach (Guid guid in this.ChunkGuids)
            {
                writer.Write(guid.ToByteArray());
            }
        }

        protected override void Unpack(BinaryReader reader)
        {
            this.InnerMessageType = reader.ReadInt16();
            this.Length = reader.ReadInt32();
            int count = reader.ReadInt32();
            this.ChunkGuids.Clear();
            for (int index = 0; index < count; index++)
            {
                this.ChunkGuids.Add(new Guid(reader.ReadBytes(16)));
            }
        }
    }
}
