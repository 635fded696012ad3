/// <summary>
/// The server's answer to a client's ping.
/// </summary>
public class GameServerPingMessage
{
}
