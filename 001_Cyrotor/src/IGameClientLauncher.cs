/// <summary>
/// Contract to launch and expose a game client.
/// </summary>
public
interface IGameClientLauncher
{
    IGameClient GameClient { get; }

    void Launch();
}
