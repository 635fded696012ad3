// Framework replacement: Cyrotor.Unity.Session, the network session of a game that the user
// opens with the others: who the user is in it and whether it is open; the session service
// holds the session that was opened.
namespace Cyrotor.Unity.Session
{
    using System.Collections;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Gives the session the user is in.
    /// </summary>
    public interface ISessionService : IService
    {
        Session Session { get; }

        /// <summary>
        /// Opens a session, which becomes the user's.
        /// </summary>
        void OpenSession(Session session);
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

    /// <summary>
    /// The scene's session service.
    /// </summary>
    public class SessionManager : Manager, ISessionService
    {
        public Session Session { get; private set; }

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            Services.AddService<ISessionService>(this);
        }

        public void OpenSession(Session session)
        {
            this.Session = session;
            session.Open();
        }
    }
}
