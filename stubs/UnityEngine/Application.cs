// Stand-in for Unity's Application. The data folders default to folders under the system temp folder
// and can be pointed elsewhere; Quit() only raises quitRequested, which the Player reads; Debug's log
// lines reach logMessageReceived.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string sPersistentDataPath;
        static string sTemporaryCachePath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static bool quitRequested;

        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.example.game"; } }

        public static string persistentDataPath
        {
            get { return Folder(ref sPersistentDataPath, "persistent"); }
            set { sPersistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get { return Folder(ref sTemporaryCachePath, "cache"); }
            set { sTemporaryCachePath = value; }
        }

        static string Folder(ref string path, string name)
        {
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Path.GetTempPath(), "unity-standin", name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static void Quit() { quitRequested = true; }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }
    }
}
