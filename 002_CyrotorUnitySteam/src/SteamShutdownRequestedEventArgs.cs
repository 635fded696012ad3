namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Interop.Steamworks;

    /// <summary>
    /// Steam shutdown requested event arguments.
    /// </summary>
    public class SteamShutdownRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SteamShutdownRequestedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SteamShutdownRequestedEventArgs(SteamShutdown message)
        {
            // The shutdown payload is stored exactly as received from Steam. Its setter is
            // private, so handlers cannot swap it.
            this.Message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public SteamShutdown Message { get; private set; }
    }
}
