/// <summary>
/// Contract to launch and expose a game server.
/// </summary>
public
interface IGameServerLauncher
{
    IGameServer GameServer { get; }

    void Launch();
}
