/*
 * Declares what a platform ad bridge must provide: scene lifecycle notices, banner listeners, ad
 * removal, interstitials, rewarded videos, banner size and automatic in-app purchases. Listeners
 * are identified by a game object name string rather than an object reference. Because the
 * interface is internal, only this assembly can implement or call it.
 */
namespace AMEvents {
    internal interface INativeBridge
    {
         bool DebugMode {
            get; 
            set;
        }
        
        void SetUserInfo(string userInfo);
        
        void NewSceneEvent();
        
        void PauseSceneEvent();
        
        void ResumeSceneEvent();
        
        void ApplicationInactiveEvent();
        
        void OrientationChangeEvent();

        /// <summary>
        /// Registering and removing a banner listener both take the same game object name and
        /// banner type pair.
        /// </summary>
        void AddAdListener(string gameObjectName, string bannerType);
        
        void RemoveAdListener(string gameObjectName, string bannerType);
        
        void EnableCross(string gameObjectName);
        
        void CrossClickedHandler();
        
        bool IsAdDisabled();
        
        void DisableAd(string gameObjectName);
        
        void AdDisabledMessageHandler(string message);

        /// <summary>
        /// Unlike banner registration, interstitial registration returns a bool, and its removal
        /// takes no arguments.
        /// </summary>
        bool SetInterstitialListener(string gameObjectName);
        
        void RemoveInterstitialListener();
        
        bool IsInterstitialLoaded();
        
        bool IsVideoLoaded();
        
        void ShowInterstitial();
        
        void ShowMandatoryInterstitial();
        
        void ShowInterstitialOnExit();
        
        void ShowRewardedVideo();
        
        bool IsRewardedVideoReady();
        
        int GetBannerWidth();
        
        int GetBannerHeight();
        
        /// <summary>
        /// These three calls take no arguments and return nothing, so any purchase result has to
        /// reach the caller some other way.
        /// </summary>
        void ShowAutoInApp();
        void BuyAutoInApp();
        void RestoreAutoInApp();
    }
}
