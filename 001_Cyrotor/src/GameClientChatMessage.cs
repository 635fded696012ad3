using System.IO;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Messaging;

/// <summary>
/// A client's chat message to the server: its scope, its text and, for a whisper or an empire
/// message, its receiver. It comes from the client's Steam user.
/// </summary>
public class GameClientChatMessage : Message
{
	public GameClientChatMessage() : base((short)GameClientMessageID.Chat)
	{
	}

	public GameClientChatMessage(ChatMessageType type, string text) : this()
	{
		this.Type = type;
		this.Text = text;
		this.From = (SteamAPI.SteamUser == null) ? SteamID.Zero : SteamAPI.SteamUser.SteamID;
	}

	public ChatMessageType Type { get; private set; }

	public string Text { get; private set; }

	public SteamID From { get; private set; }

	public SteamID To { get; set; }

	protected override void Pack(BinaryWriter writer)
	{
		writer.Write((byte)this.Type);
		writer.Write(this.Text);
		writer.Write((ulong)this.From);
		writer.Write((ulong)this.To);
	}

	protected override void Unpack(BinaryReader reader)
	{
		this.Type = (ChatMessageType)reader.ReadByte();
		this.Text = reader.ReadString();
		this.From = new SteamID(reader.ReadUInt64());
		this.To = new SteamID(reader.ReadUInt64());
	}
}
