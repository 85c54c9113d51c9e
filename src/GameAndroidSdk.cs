using System;
using UnityEngine;

/// <summary>
/// Calls the platform SDK through Unity's current activity.
/// </summary>
public class GameAndroidSdk
{
    public static GameAndroidSdk Instance { get; } = new GameAndroidSdk();

    public void CallAndroidSdk(string method, params object[] args)
    {
        CurrentActivity().Call(method, args);
    }

    public T CallAndroidSdk<T>(string method, params object[] args)
    {
        return CurrentActivity().Call<T>(method, args);
    }

    // The callback runs once the call has returned.
    public void CallAndroidSdk(Action callback, string method, params object[] args)
    {
        CallAndroidSdk(method, args);
        callback();
    }

    static AndroidJavaObject CurrentActivity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}
