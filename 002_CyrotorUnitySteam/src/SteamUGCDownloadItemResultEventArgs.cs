namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Interop.Steamworks;

    /// <summary>
    /// Steam UGC download item result event arguments.
    /// </summary>
    /// <remarks>
    /// The steam documentation for this module is <see href="http://partner.steamgames.com/documentation/ugc?l=english" />.
    /// </remarks>
    public class SteamUGCDownloadItemResultEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SteamUGCDownloadItemResultEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SteamUGCDownloadItemResultEventArgs(DownloadItemResult message)
        {
            // The download item result is stored exactly as received from Steam. Its setter is
            // private, so handlers only read it and cannot reassign it later.
            this.Message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public DownloadItemResult Message { get; private set; }
    }
}
