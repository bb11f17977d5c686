// Stand-in for UnityEngine.Application: LoadLevel, Quit, OpenURL, persistentDataPath, platform and language.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "TrainGame");
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;

        public static void LoadLevel(string name)
        {
            Console.WriteLine("LoadLevel: " + name);
            // Only root objects that are neither kept on load nor assets are destroyed; unlike
            // Unity, the scene named by the argument is never loaded.
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && !go.keptOnLoad && !go.asset)
                {
                    Object.Destroy(go);
                }
            }
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        German,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish
    }
}
