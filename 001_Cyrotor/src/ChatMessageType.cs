/// <summary>
/// Byte-backed tag for a chat message's audience, from Global (0) to Server (4).
/// </summary>
public enum ChatMessageType : byte
{
	Global,
	Group,
	Empire,
	Player,
	Server
}
