// Stand-in for the AMEvents ads library: there is no ad to show; an interstitial request says so and reports it
// finished on the next frame, so the game goes on. The events are plain delegates a test may raise.
using System;
using UnityEngine;

namespace AMEvents
{
    public static class Ad
    {
        public static class Banner
        {
            public static Action Click;
        }

        public static class Interstitial
        {
            public static Action Impression, Finished, VideoFinished;

            public static void ShowInterstitial()
            {
                Debug.Log("ads: no interstitial to show");
                StandInRunner.Defer(() => Finished?.Invoke());
            }
        }

        internal static void Clear() { Banner.Click = null; Interstitial.Impression = Interstitial.Finished = Interstitial.VideoFinished = null; }
    }
}
