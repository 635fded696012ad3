/*
 * Shared client and server contract: a finite state with a change event and posted state changes,
 * the game, the Steam user, messages to the server, and tracing of orders through tickets.
 */
using System;

using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Messaging;

public
interface IGameInterface : IDisposable
{
    event EventHandler<FiniteStateChangeEventArgs> StateChange;

    FiniteState CurrentState { get; }

    SteamID SteamIDUser { get; }

    Game Game { get; }

    void PostStateChange(Type type, params object[] parameters);

    void SendMessageToServer(ref Message message);

    void Trace(Order order, out Ticket ticket, EventHandler<TicketRaisedEventArgs> eventHandler = null);
}
