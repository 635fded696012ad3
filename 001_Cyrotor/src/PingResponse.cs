/// <summary>
/// The server's answer to a ping.
/// </summary>
public class PingResponse
{
}
