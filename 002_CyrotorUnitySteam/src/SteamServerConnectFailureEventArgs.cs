namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Interop.Steamworks;

    /// <summary>
    /// Steam server connect failure event arguments.
    /// </summary>
    public class SteamServerConnectFailureEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SteamServerConnectFailureEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SteamServerConnectFailureEventArgs(SteamServerConnectFailure message)
        {
            // The connect failure payload is kept exactly as it came from Steam. The private
            // setter means handlers can read it but cannot replace it.
            this.Message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public SteamServerConnectFailure Message { get; private set; }
    }
}
