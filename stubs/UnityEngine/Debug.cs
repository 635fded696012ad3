// Stand-in for the Unity engine's log (UnityEngine.Debug): lines go to the console; debug lines are
// not drawn.
namespace UnityEngine
{
    using System;

    /// <summary>
    /// Writes log lines to the console, as a player's log file would hold them.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        /// <summary>
        /// Draws a line in the editor's scene view; nothing is drawn.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
