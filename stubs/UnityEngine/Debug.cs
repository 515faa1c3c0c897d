// Stand-in for Unity's Debug: log lines go to standard error and to Application.logMessageReceived.
// isDebugBuild says whether this runs as a development build (off, as in a release player, unless
// the Player sets it).
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Write(message, LogType.Log, ""); }
        public static void LogError(object message) { Write(message, LogType.Error, new StackTrace(1, true).ToString()); }
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
            Application.RaiseLogMessage(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLogMessage(text, stackTrace, type);
        }
    }
}
