namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Interop.Steamworks;

    /// <summary>
    /// Steam servers connected event arguments.
    /// </summary>
    public class SteamServersConnectedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SteamServersConnectedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SteamServersConnectedEventArgs(SteamServersConnected message)
        {
            // The connected payload is kept exactly as it came from Steam. The private setter
            // means handlers can read it but cannot replace it.
            this.Message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public SteamServersConnected Message { get; private set; }
    }
}
