/*
 * Disposable game interface for a client that can disconnect with a reason and an error code.
 */
using Cyrotor.Unity.Game;

public
interface IGameClient : System.IDisposable, IGameInterface
{
    void Disconnect(GameDisconnectionReason reason = GameDisconnectionReason.Default, int errorCode = 0);
}
