/*
 * Wraps a chat descriptor in a network message with the Chat id: Pack writes its type as a byte,
 * the sender and receiver as 64-bit ids, then the text, and Unpack rebuilds the descriptor from
 * them.
 */
using System.IO;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Messaging;

/// <summary>
/// A chat message that the server hands on to a client.
/// </summary>
public class GameServerChatMessage : Message
{
	public GameServerChatMessage() : base((short)GameServerMessageID.Chat)
	{
	}

	public GameServerChatMessage(ChatMessageDescriptor descriptor) : this()
	{
		this.Descriptor = descriptor;
	}

	public ChatMessageDescriptor Descriptor { get; private set; }

	protected override void Pack(BinaryWriter writer)
	{
		writer.Write((byte)this.Descriptor.Type);
		writer.Write((ulong)this.Descriptor.From);
		writer.Write((ulong)this.Descriptor.To);
		writer.Write(this.Descriptor.Text);
	}

	protected override void Unpack(BinaryReader reader)
	{
		// Reads in Pack's exact order; changing the order on either side shifts every later field.
		this.Descriptor = new ChatMessageDescriptor((ChatMessageType)reader.ReadByte(), new SteamID(reader.ReadUInt64()), new SteamID(reader.ReadUInt64()), reader.ReadString());
	}
}
