// Framework replacement: Cyrotor.Unity.Framework.Application, the scene's application object:
// it binds every manager's services and holds the application's settings.
namespace Cyrotor.Unity.Framework
{
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// Starts the managers of the scene; <see cref="ServicesBound"/> turns true once all of them
    /// have bound their services.
    /// </summary>
    public class Application : MonoBehaviour
    {
        static Application()
        {
            Application.Version = new Version("1.0.0.0", Version.VersionAccessibility.Public);
        }

        public static Version Version { get; private set; }

        /// <summary>
        /// Gets the application's registry: the runtime's.
        /// </summary>
        public static Registry Registry
        {
            get
            {
                return Cyrotor.Unity.Runtime.Runtime.Registry;
            }
        }

        /// <summary>
        /// Gets the Steam app id of the game; zero when it is not set.
        /// </summary>
        public static uint SteamAppID { get; set; }

        /// <summary>
        /// Gets the id of the signed-in user: the account number of the Steam user, zero when
        /// none is signed in.
        /// </summary>
        public static uint UserUniqueID
        {
            get
            {
                return Cyrotor.Interop.Steamworks.SteamAPI.SteamUser == null ? 0u : Cyrotor.Interop.Steamworks.SteamAPI.SteamUser.SteamID.AccountID;
            }
        }

        /// <summary>
        /// Gets whether every manager of the scene has bound its services.
        /// </summary>
        public static bool ServicesBound { get; private set; }

        private IEnumerator Start()
        {
            Application.ServicesBound = false;
            List<UnityEngine.Coroutine> bindings = new List<UnityEngine.Coroutine>();
            foreach (Manager manager in Object.FindObjectsOfType<Manager>())
            {
                bindings.Add(manager.StartCoroutine(manager.BindServices()));
            }

            foreach (UnityEngine.Coroutine binding in bindings)
            {
                yield return binding;
            }

            Diagnostics.Log("All services are bound.");
            Application.ServicesBound = true;
        }
    }

    /// <summary>
    /// The application's version and who it is meant for.
    /// </summary>
    public class Version
    {
        public Version(string text, VersionAccessibility accessibility)
        {
            this.Text = text;
            this.Accessibility = accessibility;
        }

        /// <summary>
        /// Who a build is meant for, from the most restricted to the public.
        /// </summary>
        public enum VersionAccessibility
        {
            Internal,
            PreRelease,
            Public,
        }

        public string Text { get; private set; }

        public VersionAccessibility Accessibility { get; private set; }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
