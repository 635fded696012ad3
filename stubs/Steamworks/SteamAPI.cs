// Stand-in for the Steam API: a local Steam client with one signed-in user, and no game server
// unless one is started. Nothing is owned or subscribed unless a test's own call says so.
namespace Cyrotor.Interop.Steamworks
{
    /// <summary>
    /// The entry point of the Steam API.
    /// </summary>
    public static class SteamAPI
    {
        /// <summary>
        /// The stand-in user's id: an individual account of the public universe.
        /// </summary>
        private const ulong LocalUserSteamID = 0x0110000100000001UL;

        public static SteamUser SteamUser { get; private set; }

        public static SteamApps SteamApps { get; private set; }

        public static SteamNetworking SteamNetworking { get; private set; }

        public static SteamGameServer SteamGameServer { get; private set; }

        public static SteamNetworking SteamGameServerNetworking { get; private set; }

        /// <summary>
        /// Starts the API; the local Steam client answers, so it always succeeds.
        /// </summary>
        public static bool Init()
        {
            if (SteamAPI.SteamUser == null)
            {
                SteamID steamID = new SteamID(SteamAPI.LocalUserSteamID);
                SteamAPI.SteamUser = new SteamUser(steamID);
                SteamAPI.SteamApps = new SteamApps();
                SteamAPI.SteamNetworking = new SteamNetworking(steamID);
            }

            return true;
        }

        public static bool IsSteamRunning()
        {
            return SteamAPI.SteamUser != null;
        }

        public static void Shutdown()
        {
            if (SteamAPI.SteamNetworking != null)
            {
                SteamAPI.SteamNetworking.Close();
            }

            SteamAPI.SteamUser = null;
            SteamAPI.SteamApps = null;
            SteamAPI.SteamNetworking = null;
        }
    }

    /// <summary>
    /// The signed-in user.
    /// </summary>
    public class SteamUser
    {
        internal SteamUser(SteamID steamID)
        {
            this.SteamID = steamID;
        }

        public SteamID SteamID { get; private set; }
    }

    /// <summary>
    /// A game server's Steam session; none runs in the stand-in.
    /// </summary>
    public class SteamGameServer
    {
    }

    /// <summary>
    /// What the user owns. Nothing is, unless a test's own call to <see cref="Subscribe"/> says so.
    /// </summary>
    public class SteamApps
    {
        private readonly System.Collections.Generic.HashSet<uint> subscribedApps = new System.Collections.Generic.HashSet<uint>();

        public bool BIsSubscribedApp(uint appID)
        {
            return this.subscribedApps.Contains(appID);
        }

        public bool BIsDlcInstalled(uint appID)
        {
            return this.subscribedApps.Contains(appID);
        }

        /// <summary>
        /// For tests only: makes the user own the given app.
        /// </summary>
        public void Subscribe(uint appID)
        {
            this.subscribedApps.Add(appID);
        }

        /// <summary>
        /// For tests only: the user no longer owns the given app.
        /// </summary>
        public void Unsubscribe(uint appID)
        {
            this.subscribedApps.Remove(appID);
        }
    }

    /// <summary>
    /// A Steam account id.
    /// </summary>
    public struct SteamID
    {
        private readonly ulong value;

        public SteamID(ulong value)
        {
            this.value = value;
        }

        /// <summary>
        /// Gets the account number, the low 32 bits of the id.
        /// </summary>
        public uint AccountID
        {
            get
            {
                return (uint)(this.value & 0xFFFFFFFFUL);
            }
        }

        public ulong UInt64AccountID
        {
            get
            {
                return this.AccountID;
            }
        }

        /// <summary>
        /// Gets the nil id, which no account has.
        /// </summary>
        public static SteamID Zero
        {
            get
            {
                return default(SteamID);
            }
        }

        public static explicit operator ulong(SteamID steamID)
        {
            return steamID.value;
        }

        public static bool operator ==(SteamID left, SteamID right)
        {
            return left.value == right.value;
        }

        public static bool operator !=(SteamID left, SteamID right)
        {
            return left.value != right.value;
        }

        public override bool Equals(object obj)
        {
            return obj is SteamID && ((SteamID)obj).value == this.value;
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override string ToString()
        {
            return this.value.ToString();
        }
    }
}
