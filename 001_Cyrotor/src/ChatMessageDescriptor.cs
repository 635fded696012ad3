using Cyrotor.Interop.Steamworks;

/// <summary>
/// A chat message as the server hands it on: its scope, its sender, its receiver (the player
/// whispered to, or a player of the empire written to; nil for a message to all) and its text.
/// </summary>
public class ChatMessageDescriptor
{
	public ChatMessageDescriptor(ChatMessageType type, SteamID from, SteamID to, string text)
	{
		this.Type = type;
		this.From = from;
		this.To = to;
		this.Text = text;
	}

	public ChatMessageType Type { get; private set; }

	public SteamID From { get; private set; }

	public SteamID To { get; private set; }

	public string Text { get; private set; }
}
