// Stand-in for the Unity engine's player settings, time, screen and system information:
// values the engine player sets or reads off this machine. There is no display.
namespace UnityEngine
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The player's settings.
    /// </summary>
    public static class Application
    {
        public static string productName { get; internal set; } = string.Empty;

        /// <summary>
        /// Gets the folder of the game's data.
        /// </summary>
        public static string dataPath { get; internal set; } = string.Empty;

        /// <summary>
        /// Gets whether the game asked to quit; the engine player stops after the frame.
        /// </summary>
        internal static bool IsQuitting { get; set; }

        public static string unityVersion
        {
            get
            {
                return "stand-in";
            }
        }

        public static void Quit()
        {
            Application.IsQuitting = true;
        }

        /// <summary>
        /// Gets false: no integrity check is made by the stand-in.
        /// </summary>
        public static bool genuineCheckAvailable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets false: nothing is checked, so nothing is vouched for.
        /// </summary>
        public static bool genuine
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Game time, advanced by the engine player once a frame; timeScale scales each frame's step
    /// (0 pauses the game's time).
    /// </summary>
    public static class Time
    {
        private static float clock;

        private static float frameTime;

        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// Gets the game time; the engine player sets the clock one frame's step further, the
        /// step is scaled, and the objects whose timed destruction has come are destroyed.
        /// </summary>
        public static float time
        {
            get
            {
                return Time.clock;
            }

            internal set
            {
                Time.clock += (value - Time.clock) * Time.timeScale;
                Object.DestroyDue();
            }
        }

        public static float deltaTime
        {
            get
            {
                return Time.frameTime * Time.timeScale;
            }

            internal set
            {
                Time.frameTime = value;
            }
        }

        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The screen; the stand-in has none, so its size is zero.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get
            {
                return 0;
            }
        }

        public static int height
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// What this machine is, read off the operating system.
    /// </summary>
    public static class SystemInfo
    {
        public static string processorType
        {
            get
            {
                return RuntimeInformation.ProcessArchitecture.ToString();
            }
        }

        public static int systemMemorySize
        {
            get
            {
                return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1048576L);
            }
        }

        public static string operatingSystem
        {
            get
            {
                return RuntimeInformation.OSDescription;
            }
        }

        public static string graphicsDeviceName
        {
            get
            {
                return "Null Device";
            }
        }

        public static int graphicsMemorySize
        {
            get
            {
                return 0;
            }
        }

        public static string deviceUniqueIdentifier
        {
            get
            {
                return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            }
        }
    }
}
