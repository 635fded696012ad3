// Framework replacement: Cyrotor.Unity.Session, the network session of a game that the user
// opens with the others: who the user is in it and whether it is open.
namespace Cyrotor.Unity.Session
{
    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Gives the session the user is in.
    /// </summary>
    public interface ISessionService : IService
    {
        Session Session { get; }
    }

    /// <summary>
    /// A game's network session, opened by the signed-in Steam user.
    /// </summary>
    public class Session
    {
        public bool IsOpened { get; private set; }

        public SteamID SteamIDUser
        {
            get
            {
                return SteamAPI.SteamUser == null ? default(SteamID) : SteamAPI.SteamUser.SteamID;
            }
        }

        public void Open()
        {
            this.IsOpened = true;
        }

        public void Close()
        {
            this.IsOpened = false;
        }
    }
}
