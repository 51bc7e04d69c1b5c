// Stand-in for the Appodeal ad SDK (AppodealAds.Unity.Api and .Common), an ad service that cannot run here.
// Plain: there is no ad network, so no ad type is loaded unless a test's own call marks it loaded. show() of a loaded
// type spends that ad, and on the next frame the listener set for it hears that it was shown and then closed.
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialShown();
        void onInterstitialClosed();
    }

    public interface IBannerAdListener
    {
        void onBannerShown();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int INTERSTITIAL = 1, BANNER = 2, BANNER_BOTTOM = 4, BANNER_VIEW = 8, REWARDED_VIDEO = 16;

        internal static int initialized, loaded, showing;
        static IInterstitialAdListener interstitial;
        static IBannerAdListener banner;
        static IRewardedVideoAdListener rewarded;

        internal static void Reset()
        {
            initialized = loaded = showing = 0;
            interstitial = null;
            banner = null;
            rewarded = null;
        }

        public static void disableNetwork(string network) { }
        public static void disableLocationPermissionCheck() { }
        public static void disableWriteExternalStoragePermissionCheck() { }
        public static void setTriggerOnLoadedOnPrecache(int adTypes, bool onLoadedTriggerBoth) { }
        public static void initialize(string appKey, int adTypes, bool hasConsent) => initialized |= adTypes;
        public static void setBannerCallbacks(IBannerAdListener listener) => banner = listener;
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitial = listener;
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewarded = listener;
        public static bool isLoaded(int adTypes) => (loaded & adTypes) != 0;

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                return false;
            }
            loaded &= ~adTypes;
            showing |= adTypes;
            Engine.later.Add(() =>
            {
                if ((adTypes & INTERSTITIAL) != 0)
                {
                    showing &= ~INTERSTITIAL;
                    interstitial?.onInterstitialShown();
                    interstitial?.onInterstitialClosed();
                }
                if ((adTypes & REWARDED_VIDEO) != 0)
                {
                    showing &= ~REWARDED_VIDEO;
                    rewarded?.onRewardedVideoShown();
                    rewarded?.onRewardedVideoFinished(1, "reward");
                    rewarded?.onRewardedVideoClosed(true);
                }
                if ((adTypes & (BANNER | BANNER_BOTTOM | BANNER_VIEW)) != 0)
                {
                    banner?.onBannerShown();
                }
            });
            return true;
        }

        public static void hide(int adTypes) => showing &= ~adTypes;
        public static void hideBannerView() => showing &= ~BANNER_VIEW;
    }
}
