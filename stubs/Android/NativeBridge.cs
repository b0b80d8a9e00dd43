// Stand-in for the Android side that AndroidUtil talks to (the device and its rating, ad and remote
// value services). Each call prints one line beginning "android: ". Events go back to the game by
// UnitySendMessage, and video results through the listener proxy, as on the device.
using System;
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;

namespace com.sdk.bridge
{
    public static class NativeBridge
    {
        /// <summary>Remote values by key; a key not set here answers the default passed in.</summary>
        public static readonly Dictionary<string, object> remote = new Dictionary<string, object>();
        /// <summary>Whether a rewarded video is watched to the end.</summary>
        public static bool videoFinished = true;
        static string listener;

        static void Print(string line) { Console.WriteLine("android: " + line); }

        public static void init(string gameObject)
        {
            listener = gameObject;
            Print("init " + gameObject);
        }

        public static bool getBoolValue(string key, bool defaultValue) => Remote(key, defaultValue);
        public static int getIntValue(string key, int defaultValue) => Remote(key, defaultValue);

        static T Remote<T>(string key, T defaultValue)
        {
            T value = remote.TryGetValue(key, out object v) ? (T)v : defaultValue;
            Print("remote " + key + " = " + value);
            return value;
        }

        public static void callAndroid(string action)
        {
            switch (action)
            {
                case "rate":
                    Print("store rating");
                    // The player comes back from the store.
                    UnityPlayer.UnitySendMessage(listener, "OnAndroidEvent", "Active_showRate");
                    break;
                case "exit_back":
                    Print("exit");
                    Application.Quit();
                    break;
                default:
                    Print("event " + action);
                    break;
            }
        }

        public static void callPay(string action, AndroidJavaProxy callback)
        {
            Print("rewarded video " + (videoFinished ? "finished" : "not finished"));
            callback.Invoke(videoFinished ? "onReward" : "onVideoNotFinished", new object[0]);
        }

        public static void showBannerAd() { Print("banner ad"); }
        public static void showPauseAd(bool pause, float delay) { Print("interstitial ad"); }
        public static void vibrate(long milliseconds) { Print("vibrate " + milliseconds); }
    }
}
