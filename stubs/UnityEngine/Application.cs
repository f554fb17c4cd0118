// Stand-in for Unity's engine (UnityEngine): where the game keeps and finds its files.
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
    }
}
