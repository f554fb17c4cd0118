// Stand-in for Unity's engine (UnityEngine): the application (files, language, quit) and the device.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The folder named by VELTEVEX_DATA, read at each call so that each run and test can have its own.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("VELTEVEX_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".veltevex");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Broadcast("OnApplicationQuit");
        }
    }

    // Unity's numbering.
    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "veltevex-stand-in-device"; } }
    }
}
