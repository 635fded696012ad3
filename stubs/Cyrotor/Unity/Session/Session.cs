// Framework replacement: Cyrotor.Unity.Session, the session of a game: the Steam user who plays
// it, opened when the game is set up; the session service holds the open one.
namespace Cyrotor.Unity.Session
{
    using System.Collections;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// A game's session, played by the local Steam user.
    /// </summary>
    public class Session
    {
        public Session(SteamID steamIDUser)
        {
            this.SteamIDUser = steamIDUser;
        }

        public SteamID SteamIDUser { get; private set; }

        public bool IsOpened { get; private set; }

        public void Open()
        {
            this.IsOpened = true;
        }
    }

    /// <summary>
    /// The session service.
    /// </summary>
    public interface ISessionService : IService
    {
        Session Session { get; }

        void OpenSession(Session session);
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
