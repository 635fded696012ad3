namespace Cyrotor.Unity.Steam
{
    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Represents the Steam client service.
    /// </summary>
    public interface ISteamService : IService
    {
        /// <summary>
        /// Gets a value indicating whether the Steam client is running.
        /// </summary>
        bool IsSteamRunning { get; }

        /// <summary>
        /// Gets the signed-in Steam user, or null.
        /// </summary>
        SteamUser SteamUser { get; }
    }
}
