namespace Cyrotor.Unity.Steam
{
    using System;

    using Cyrotor.Interop.Steamworks;

    /// <summary>
    /// Steam match making request lobby list event args.
    /// </summary>
    public class SteamMatchMakingRequestLobbyListEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SteamMatchMakingRequestLobbyListEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="ioFailure">The io failure.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "io stands for InputOutput")]
        public SteamMatchMakingRequestLobbyListEventArgs(RequestLobbyList message, bool ioFailure)
        {
            // Both values are stored as given and cannot be reassigned, since the setters are
            // private. The I/O failure flag travels beside the lobby list result rather than
            // inside it.
            this.Message = message;
            this.IoFailure = ioFailure;
        }

        /// <summary>
        /// Gets a value indicating whether io failure.
        /// </summary>
        public bool IoFailure { get; private set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public RequestLobbyList Message { get; private set; }
    }
}
