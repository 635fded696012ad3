namespace Cyrotor.Unity.Steam
{
    using System.Collections;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Represents the Steam manager: starts the Steam API and serves the Steam client and game
    /// server services.
    /// </summary>
    [Diagnostics.Tag("Steam")]
    public class SteamManager : Manager, IService, ISteamService, ISteamServerService
    {
        /// <summary>
        /// Gets a value indicating whether the Steam client is running.
        /// </summary>
        public bool IsSteamRunning
        {
            get
            {
                return SteamAPI.IsSteamRunning();
            }
        }

        /// <summary>
        /// Gets the signed-in Steam user, or null.
        /// </summary>
        public SteamUser SteamUser
        {
            get
            {
                return SteamAPI.SteamUser;
            }
        }

        /// <summary>
        /// Binds this instance.
        /// </summary>
        /// <returns>A coroutine.</returns>
        public override IEnumerator BindServices()
        {
            yield return base.BindServices();

            if (!SteamAPI.Init())
            {
                Diagnostics.LogError("The Steam API could not be initialized.");
            }

            Services.AddService<ISteamService>(this);
            Services.AddService<ISteamServerService>(this);
        }

        /// <summary>
        /// OnDestroy is called when the component is destroyed
        /// </summary>
        protected virtual void OnDestroy()
        {
            SteamAPI.Shutdown();
        }
    }
}
