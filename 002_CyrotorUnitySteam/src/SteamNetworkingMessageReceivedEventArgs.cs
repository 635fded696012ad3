namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Messaging;

    /// <summary>
    /// Represents a Steam networking message
    /// </summary>
    public class SteamNetworkingMessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SteamNetworkingMessageReceivedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="steamIDRemote">The remote steam identifier.</param>
        public SteamNetworkingMessageReceivedEventArgs(Message message, SteamID steamIDRemote)
        {
            // Set once here. The message is already translated, or rebuilt from its chunks, and
            // the ID identifies the peer that sent the packet.
            this.Message = message;
            this.SteamIDRemote = steamIDRemote;
        }

        /// <summary>
        /// Gets the <see cref="Message"/> that was received.
        /// </summary>
        public Message Message { get; private set; }

        /// <summary>
        /// Gets the remote <see cref="SteamID"/>
        /// </summary>
        public SteamID SteamIDRemote { get; private set; }
    }
}
