namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Interop.Steamworks;

    /// <summary>
    /// Steam servers disconnected event arguments.
    /// </summary>
    public class SteamServersDisconnectedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SteamServersDisconnectedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SteamServersDisconnectedEventArgs(SteamServersDisconnected message)
        {
            // The disconnected payload is kept exactly as it came from Steam. The private setter
            // means handlers can read it but cannot replace it.
            this.Message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public SteamServersDisconnected Message { get; private set; }
    }
}
