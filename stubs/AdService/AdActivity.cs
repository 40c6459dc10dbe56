// Stand-in for the ad and analytics service behind the Android activity (ads are not rebuilt):
// logs every call with its arguments, answers hasVideo, keeps user properties and cloud settings,
// and after a video is shown sends OnRewardAdsFinished to EVRIRO_SDK_CALL_BACK as UnitySendMessage does.
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

namespace AdService
{
    public class AdActivity
    {
        public const string CALL_BACK_OBJECT = "EVRIRO_SDK_CALL_BACK";

        public readonly List<string> Calls = new List<string>();
        public readonly JsonObject CloudSettings = new JsonObject();
        public readonly JsonObject UserProperties = new JsonObject();
        public bool VideoLoaded = true;

        void Log(string call)
        {
            Calls.Add(call);
            Debug.Log("[ad service] " + call);
        }

        public void showBanner(int position)
        {
            Log("showBanner(" + position + ")");
        }

        public void hideBanner()
        {
            Log("hideBanner()");
        }

        public void showInterstitial()
        {
            Log("showInterstitial()");
        }

        public bool hasVideo()
        {
            Log("hasVideo() -> " + VideoLoaded);
            return VideoLoaded;
        }

        public void showVideo()
        {
            Log("showVideo()");
            if (!VideoLoaded)
            {
                return;
            }
            GameObject callBack = GameObject.Find(CALL_BACK_OBJECT);
            if (callBack != null)
            {
                // Here the callback runs at once, inside showVideo; a message posted with
                // UnitySendMessage from the Android side reaches the game object later, on Unity's
                // main thread.
                callBack.SendMessage("OnRewardAdsFinished");
            }
        }

        public void dotEvent(string actionType)
        {
            Log("dotEvent(" + actionType + ")");
        }

        public void dotEvent(string actionType, string[] actionParams)
        {
            Log("dotEvent(" + actionType + ", [" + string.Join(", ", actionParams) + "])");
        }

        public void dotEvent_StartApp(int day)
        {
            Log("dotEvent_StartApp(" + day + ")");
        }

        public string getCloudMessageInfomation()
        {
            Log("getCloudMessageInfomation()");
            return CloudSettings.ToString();
        }

        public void setUserProperty(string key, string value)
        {
            Log("setUserProperty(" + key + ", " + value + ")");
            UserProperties[key] = value;
        }
    }
}
