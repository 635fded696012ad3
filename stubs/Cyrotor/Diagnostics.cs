// Framework replacement: Cyrotor.Diagnostics, the log: each line goes to the console, tagged
// with its flag's name.
namespace Cyrotor
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Logs messages, optionally under a named flag, and checks assertions.
    /// </summary>
    public static class Diagnostics
    {
        private static readonly List<string> FlagNames = new List<string>();

        /// <summary>
        /// Gets the flag registered under a name, registering it on first use.
        /// </summary>
        public static int ToFlag(string name)
        {
            int flag = Diagnostics.FlagNames.IndexOf(name);
            if (flag < 0)
            {
                flag = Diagnostics.FlagNames.Count;
                Diagnostics.FlagNames.Add(name);
            }

            return flag;
        }

        public static void Log(object message)
        {
            Diagnostics.Write(string.Empty, null, message);
        }

        public static void Log(string format, params object[] args)
        {
            Diagnostics.Write(string.Empty, null, Diagnostics.Format(format, args));
        }

        public static void Log(int flag, object message)
        {
            Diagnostics.Write(string.Empty, Diagnostics.FlagNames[flag], message);
        }

        public static void Log(int flag, string format, params object[] args)
        {
            Diagnostics.Write(string.Empty, Diagnostics.FlagNames[flag], Diagnostics.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Diagnostics.Write("Warning: ", null, message);
        }

        public static void LogWarning(string format, params object[] args)
        {
            Diagnostics.Write("Warning: ", null, Diagnostics.Format(format, args));
        }

        public static void LogError(object message)
        {
            Diagnostics.Write("Error: ", null, message);
        }

        public static void LogError(string format, params object[] args)
        {
            Diagnostics.Write("Error: ", null, Diagnostics.Format(format, args));
        }

        public static void Assert(bool condition)
        {
            Diagnostics.Assert(condition, "Assertion failed.");
        }

        /// <summary>
        /// Logs an error when the condition fails; execution goes on, as in a release build.
        /// </summary>
        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
            {
                Diagnostics.Write("Assertion failed: ", null, Diagnostics.Format(format, args));
            }
        }

        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        private static void Write(string level, string flag, object message)
        {
            Console.WriteLine(level + (flag == null ? string.Empty : flag + " ") + message);
        }

        /// <summary>
        /// Tags a class's log lines with a category.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class)]
        public sealed class TagAttribute : Attribute
        {
            public TagAttribute(string tag)
            {
                this.Tag = tag;
            }

            public string Tag { get; private set; }
        }
    }
}
