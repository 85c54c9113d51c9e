// Stand-in for the phone's platform SDK, which Unity reaches through AndroidJavaClass and
// AndroidJavaObject. The host sets the player's answer to the quit dialog and reads the float
// button; every call is recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlatformSdk
    {
        public static string QuitAnswer { get; set; }
        public static bool FloatButton { get; private set; }
        public static readonly List<string> Calls = new List<string>();

        internal static object Call(string method, object[] args)
        {
            Calls.Add(string.Join(" ", args.Prepend(method)));
            switch (method)
            {
                case "GetPlatformData": return Environment.GetEnvironmentVariable("GAME_PLATFORM");
                case "GetQuitData": return QuitAnswer;
                case "CallSdk":
                    // 1 shows the quit dialog, 4 and 5 show and hide the float button.
                    if ((int)args[0] == 4 || (int)args[0] == 5) FloatButton = (int)args[0] == 4;
                    return null;
                default: return null;
            }
        }
    }

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => PlatformSdk.Call(methodName, args);

        public T Call<T>(string methodName, params object[] args) => (T)PlatformSdk.Call(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        // The only static asked for is UnityPlayer's currentActivity.
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }
}
