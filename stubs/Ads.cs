// Stand-in for the ad libraries (AppAdvisory AdsManager and Unity Ads): there is no ad network, so no ad is ever watched unless a test says so.
using System;
using UnityEngine;

namespace AppAdvisory.Ads
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T current;

        // The scene's instance; one is made on a new scene object when there is none or it was destroyed.
        public static T instance
        {
            get
            {
                if (current == null)
                {
                    current = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return current;
            }
        }

        protected virtual void Awake()
        {
            if (current == null)
            {
                current = this as T;
            }
        }
    }

    public class AdsManager : Singleton<AdsManager>
    {
        static bool watchNext;

        // Stand-in only, for tests: the next rewarded video (one) counts as watched.
        public static void WatchNextVideo()
        {
            watchNext = true;
        }

        public void ShowInterstitial()
        {
            Debug.Log("AdsManager: interstitial requested (no ad network).");
        }

        public void ShowRewardedVideo(Action<bool> callback)
        {
            bool watched = watchNext;
            watchNext = false;
            if (callback != null)
            {
                callback(watched);
            }
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool finishNext;

        // Stand-in only, for tests: the next ad shown (one) counts as finished.
        public static void FinishNextAd()
        {
            finishNext = true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = finishNext ? ShowResult.Finished : ShowResult.Failed;
            finishNext = false;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
