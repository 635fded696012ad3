// Stand-in for the Unity engine's resources (UnityEngine.Resources): assets loaded by path. No
// asset file is shipped: Load gives the asset registered under the path (Register), and for any
// other path a blank placeholder game object named after it, made once per path, since the
// callers load prefabs and instantiate them (missing art is a blank placeholder). A registered
// prefab is kept inactive, out of the running scene; its copies are active, as the prefab is.
namespace UnityEngine
{
    using System.Collections.Generic;

    /// <summary>
    /// Assets by path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        /// <summary>
        /// The active prefabs among the assets: deactivated here, so that they do not run as
        /// scene objects, while their copies are active.
        /// </summary>
        private static readonly HashSet<Object> ActivePrefabs = new HashSet<Object>();

        /// <summary>
        /// Makes Load give this asset for this path.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            Resources.Assets[path] = asset;
            GameObject prefab = asset as GameObject;
            if (prefab is object && prefab.activeSelf)
            {
                prefab.SetActive(false);
                Resources.ActivePrefabs.Add(prefab);
            }
        }

        /// <summary>
        /// Gets whether the game object is an active prefab, whose copies are active.
        /// </summary>
        internal static bool IsActivePrefab(GameObject gameObject)
        {
            return Resources.ActivePrefabs.Contains(gameObject);
        }

        public static Object Load(string path)
        {
            Object asset;
            if (!Resources.Assets.TryGetValue(path, out asset) || !asset)
            {
                asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                Resources.Assets[path] = asset;
            }

            return asset;
        }
    }
}
