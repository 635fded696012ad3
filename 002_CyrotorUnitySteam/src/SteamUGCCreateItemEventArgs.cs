namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Interop.Steamworks;

    /// <summary>
    /// Steam UGC create item event arguments.
    /// </summary>
    /// <remarks>
    /// The steam documentation for this module is <see href="http://partner.steamgames.com/documentation/ugc?l=english" />.
    /// </remarks>
    public class SteamUGCCreateItemEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SteamUGCCreateItemEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SteamUGCCreateItemEventArgs(CreateItem message)
        {
            // The create item result is stored exactly as received from Steam. Its setter is
            // private, so handlers only read it and cannot reassign it.
            this.Message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public CreateItem Message { get; private set; }
    }
}
