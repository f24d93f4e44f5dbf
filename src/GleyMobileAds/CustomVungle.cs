/*
 * Implements ICustomAds for Vungle as a placeholder that does nothing. Every availability check
 * returns false. Every show, hide, initialize and consent call has an empty body, so no ad network
 * is contacted and no consent is stored.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.Events;

namespace GleyMobileAds
{
    public class CustomVungle : MonoBehaviour, ICustomAds
    {
        public void HideBanner()
        {

        }

        public void InitializeAds(GDPRConsent consent, List<PlatformSettings> platformSettings)
        {

        }

        /// <summary>
        /// There is never a banner, so any caller that checks this first will skip the banner.
        /// </summary>
        public bool IsBannerAvailable()
        {
            return false;
        }

        public bool IsInterstitialAvailable()
        {
            return false;
        }

        public bool IsRewardVideoAvailable()
        {
            return false;
        }

        public void ShowBanner(BannerPosition position,BannerType type)
        {

        }

        /// <summary>
        /// Neither interstitial overload ever invokes the callback it is given, whether or not that
        /// callback takes a string.
        /// </summary>
        public void ShowInterstitial(UnityAction InterstitialClosed = null)
        {

        }
        public void ShowInterstitial(UnityAction<string> InterstitialClosed)
        {

        }

        /// <summary>
        /// The completion callback is never called, so no reward result, true or false, is ever
        /// reported.
        /// </summary>
        public void ShowRewardVideo(UnityAction<bool> CompleteMethod)
        {

        }
        public void ShowRewardVideo(UnityAction<bool, string> CompleteMethod)
        {

        }

        public void UpdateConsent(GDPRConsent consent)
        {

        }
    }
}
