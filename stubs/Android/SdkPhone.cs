// Stand-in for the phone's side of the game (the Android activity with its ads, rating page,
// analytics and quit dialog): prints each call with its arguments, answers the availability
// queries from AdsAvailable, sends the rewarded-video callback and quits on the quit dialog.
using System;
using UnityEngine;

namespace StandIn
{
    public static class SdkPhone
    {
        /// <summary>Whether ads are ready; from ARCHERY_ADS ("0": none; anything else or unset: available).</summary>
        public static bool AdsAvailable = Environment.GetEnvironmentVariable("ARCHERY_ADS") != "0";

        internal static object GetStatic(string className, string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return new AndroidJavaObject("currentActivity");
            throw new InvalidOperationException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        internal static object Call(string method, object[] args)
        {
            string call = args.Length == 0 ? method : method + "(" + string.Join(", ", args) + ")";
            switch (method)
            {
                case "canPlayVideo":
                case "isGiftAdAvailable":
                case "canPlayNativeAd":
                    int answer = AdsAvailable ? 1 : 0;
                    Engine.Log("[sdk] " + call + " -> " + answer);
                    return answer;
                case "playVideo":
                    Engine.Log("[sdk] " + call);
                    // The video has been watched: the phone tells the game through UnitySendMessage.
                    GameObject target = GameObject.Find("sdkmanager");
                    if (target == null) Engine.Log("[sdk] no GameObject sdkmanager for PlayVedioCallBack");
                    else target.SendMessage("PlayVedioCallBack", "");
                    return null;
                case "openQuitAlert":
                    Engine.Log("[sdk] " + call);
                    // The player confirms the quit dialog.
                    Application.Quit();
                    return null;
                default:
                    Engine.Log("[sdk] " + call);
                    return null;
            }
        }
    }
}
