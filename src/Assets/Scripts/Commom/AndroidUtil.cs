using System;
using UnityEngine;

namespace Assets.Scripts.Commom
{
    /// <summary>
    /// The game's bridge to the Android side. It sits on the persistent SCDD object, calls the
    /// Android side through AndroidJavaClass, and the Android side answers by UnitySendMessage to
    /// OnAndroidEvent on this object.
    /// </summary>
    public class AndroidUtil : MonoBehaviour
    {
        public const string ACTION_RATE = "rate";
        public const string ACTION_EXIT_BACK = "exit_back";
        public const string ACTION_AD_WATCH = "ad_watch";
        public const string ACTION_LEVEL_START = "level_start";
        public const string ACTION_LEVEL_FAIL = "level_fail";

        private static AndroidJavaClass bridge = new AndroidJavaClass("com.sdk.bridge.NativeBridge");

        public event Action<AdType> _eventInterface;

        private void Awake()
        {
            // Tells the Android side which object receives its events.
            bridge.CallStatic("init", gameObject.name);
        }

        private void OnAndroidEvent(string type)
        {
            if (_eventInterface != null)
                _eventInterface((AdType)Enum.Parse(typeof(AdType), type));
        }

        public static bool getBoolValue(string key, bool defaultValue)
        {
            return bridge.CallStatic<bool>("getBoolValue", key, defaultValue);
        }

        public static int getIntValue(string key, int defaultValue)
        {
            return bridge.CallStatic<int>("getIntValue", key, defaultValue);
        }

        public static void callAndroid(string action)
        {
            bridge.CallStatic("callAndroid", action);
        }

        public static void callPay(string action, WatchingVedio listener)
        {
            bridge.CallStatic("callPay", action, listener);
        }

        public static void ShowBannerAd()
        {
            bridge.CallStatic("showBannerAd");
        }

        public static void showPauseAd(bool pause, float delay)
        {
            bridge.CallStatic("showPauseAd", pause, delay);
        }

        public static void Vibrate(long milliseconds)
        {
            bridge.CallStatic("vibrate", milliseconds);
        }
    }
}
