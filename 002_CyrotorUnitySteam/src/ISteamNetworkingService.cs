namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Represents the Steam peer-to-peer networking service.
    /// </summary>
    public interface ISteamNetworkingService : IService
    {
        /// <summary>
        /// Signals a message has been received.
        /// </summary>
        event EventHandler<SteamNetworkingMessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Signals a message for the game server has been received.
        /// </summary>
        event EventHandler<SteamNetworkingMessageReceivedEventArgs> GameServerMessageReceived;

        /// <summary>
        /// Register a new message class.
        /// </summary>
        /// <typeparam name="T">The message type to register</typeparam>
        void RegisterMessageClass<T>() where T : Cyrotor.Unity.Messaging.Message, new();

        /// <summary>
        /// Unregister a message class.
        /// </summary>
        /// <typeparam name="T">The message type to unregister</typeparam>
        void UnregisterMessageClass<T>() where T : Cyrotor.Unity.Messaging.Message, new();
    }
}
