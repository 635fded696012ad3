/*
 * Disposable game interface for a server that messages its clients and disconnects.
 */
using System;

using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Messaging;

public
interface IGameServer : IDisposable, IGameInterface
{
    void SendMessageToClients(ref Message message);

    void Disconnect();
}
