// Stand-in for Unity's Debug (UnityEngine): the console, one line on standard output per message,
// with its level: [Log], [Warning] or [Error].
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object sLock = new object();

        private static void Write(string level, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (sLock)
            {
                Console.Out.WriteLine("[" + level + "] " + text);
                Console.Out.Flush();
            }
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
    }
}
