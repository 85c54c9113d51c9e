// Stand-in for the Unity engine: time, screen, application, input, device, random, resources and
// audio, with only the members the game's scripts and the host call.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        // Settable by the host, so that tests keep their saved files apart.
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameClient");

        public static void Quit() => EngineLoop.Quitted = true;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static KeyCode? keyUp;

        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    // This machine's own values.
    public static class SystemInfo
    {
        public static string deviceModel => Read("/sys/class/dmi/id/product_name") ?? Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string deviceUniqueIdentifier => Read("/etc/machine-id") ?? Environment.MachineName;

        static string Read(string path) => File.Exists(path) ? File.ReadAllText(path).Trim() : null;
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Resources
    {
        // Text assets come from the Resources folder beside the program; prefabs and music are
        // engine assets, so they load as blank placeholders named by their path.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return new GameObject(path, false) as T;
            if (typeof(T) == typeof(AudioClip)) return new AudioClip { name = path } as T;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }
}
